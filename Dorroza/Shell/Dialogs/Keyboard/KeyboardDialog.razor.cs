/*
 * Holds the state and actions of an on-screen keyboard dialog: a fixed table of 36 keys in four
 * rows, the text being edited in Value, and a Mode that picks which of each key's two characters a
 * press produces. Typing, Clear and Backspace all pass through SetValue, which stores the new text
 * and drops a one-shot Shift back to Default after that edit, while Caps stays until the mode is
 * changed again. Ok returns the current text through the cascaded dialog instance, and Cancel
 * closes the dialog with no result.
 */
using Dorroza.Shell.Components.Buttons;
using MudBlazor;

namespace Dorroza.Shell.Dialogs.Keyboard
{
    public partial class KeyboardDialog
    {
        private MudTextField<string> textField;

        /// <summary>
        /// Supplied by the MudBlazor dialog host as a cascading value; Ok and Cancel need it to
        /// close the dialog, so they only work while the component is hosted as a dialog.
        /// </summary>
        [CascadingParameter]
        private IMudDialogInstance MudDialog { get; set; }

        /// <summary>
        /// Filled from the dialog parameter of the same name and replaced on every edit; its final
        /// state is what Ok hands back.
        /// </summary>
        [Parameter]
        public string Value { get; set; }

        /// <summary>
        /// Defaults to an empty string, so the property is never null when the opener omits it.
        /// </summary>
        [Parameter]
        public string ButtonLabel { get; set; } = "";

        /// <summary>
        /// A single space character, kept separate from the key table, which has no space key.
        /// </summary>
        private string Space => " ";

        /// <summary>
        /// Starts at Default, the enum's first member, so a fresh dialog types lowercase letters
        /// and plain digits.
        /// </summary>
        private KeyboardMode Mode { get; set; }

        /// <summary>
        /// Default yields the lower character and both Shift and Caps yield the upper one; for
        /// example, the key with LowerValue "1" gives "!" in either shifted mode.
        /// </summary>
        private string GetValue(KeyboardKey key)
        {
            return Mode == KeyboardMode.Default ? key.LowerValue : key.UpperValue;
        }

        /// <summary>
        /// Every edit goes through here so that Shift lasts for exactly one edit: typing "a" in
        /// Shift mode gives "A" and returns the mode to Default. Caps is left alone, and Clear and
        /// Backspace also use up a pending Shift.
        /// </summary>
        private void SetValue(string value)
        {
            Value = value;

            if (Mode == KeyboardMode.Shift)
            {
                Mode = KeyboardMode.Default;
            }
        }

        /// <summary>
        /// Row 0 holds 10 digit keys whose upper values are the shifted symbols, row 1 has 10
        /// letters, row 2 has 9 and row 3 has 7, in a QWERTY layout; order within the list is the
        /// order within each row.
        /// </summary>
        private readonly List<KeyboardKey> _keys =
        [
            new KeyboardKey
            {
                LowerValue = "1",
                UpperValue = "!",
                Row = 0
            },

            new KeyboardKey
            {
                LowerValue = "2",
                UpperValue = "@",
                Row = 0
            },

            new KeyboardKey
            {
                LowerValue = "3",
                UpperValue = "#",
                Row = 0
            },

            new KeyboardKey
            {
                LowerValue = "4",
                UpperValue = "$",
                Row = 0
            },

            new KeyboardKey
            {
                LowerValue = "5",
                UpperValue = "%",
                Row = 0
            },

            new KeyboardKey
            {
                LowerValue = "6",
                UpperValue = "^",
                Row = 0
            },

            new KeyboardKey
            {
                LowerValue = "7",
                UpperValue = "&",
                Row = 0
            },

            new KeyboardKey
            {
                LowerValue = "8",
                UpperValue = "*",
                Row = 0
            },

            new KeyboardKey
            {
                LowerValue = "9",
                UpperValue = "(",
                Row = 0
            },

            new KeyboardKey
            {
                LowerValue = "0",
                UpperValue = ")",
                Row = 0
            },
#region Line1
            new KeyboardKey
            {
                LowerValue = "q",
                UpperValue = "Q",
                Row = 1
            },

            new KeyboardKey
            {
                LowerValue = "w",
                UpperValue = "W",
                Row = 1
            },

            new KeyboardKey
            {
                LowerValue = "e",
                UpperValue = "E",
                Row = 1
            },

            new KeyboardKey
            {
                LowerValue = "r",
                UpperValue = "R",
                Row = 1
            },

            new KeyboardKey
            {
                LowerValue = "t",
                UpperValue = "T",
                Row = 1
            },

            new KeyboardKey
            {
                LowerValue = "y",
                UpperValue = "Y",
                Row = 1
            },

            new KeyboardKey
            {
                LowerValue = "u",
                UpperValue = "U",
                Row = 1
            },

            new KeyboardKey
            {
                LowerValue = "i",
                UpperValue = "I",
                Row = 1
            },

            new KeyboardKey
            {
                LowerValue = "o",
                UpperValue = "O",
                Row = 1
            },

            new KeyboardKey
            {
                LowerValue = "p",
                UpperValue = "P",
                Row = 1
            },
#endregion
#region Line 2
            new KeyboardKey
            {
                LowerValue = "a",
                UpperValue = "A",
                Row = 2
            },

            new KeyboardKey
            {
                LowerValue = "s",
                UpperValue = "S",
                Row = 2
            },

            new KeyboardKey
            {
                LowerValue = "d",
                UpperValue = "D",
                Row = 2
            },

            new KeyboardKey
            {
                LowerValue = "f",
                UpperValue = "F",
                Row = 2
            },

            new KeyboardKey
            {
                LowerValue = "g",
                UpperValue = "G",
                Row = 2
            },

            new KeyboardKey
            {
                LowerValue = "h",
                UpperValue = "H",
                Row = 2
            },

            new KeyboardKey
            {
                LowerValue = "j",
                UpperValue = "J",
                Row = 2
            },

            new KeyboardKey
            {
                LowerValue = "k",
                UpperValue = "K",
                Row = 2
            },

            new KeyboardKey
            {
                LowerValue = "l",
                UpperValue = "L",
                Row = 2
            },
#endregion
#region Line 3
            new KeyboardKey
            {
                LowerValue = "z",
                UpperValue = "Z",
                Row = 3
            },

            new KeyboardKey
            {
                LowerValue = "x",
                UpperValue = "X",
                Row = 3
            },

            new KeyboardKey
            {
                LowerValue = "c",
                UpperValue = "C",
                Row = 3
            },

            new KeyboardKey
            {
                LowerValue = "v",
                UpperValue = "V",
                Row = 3
            },

            new KeyboardKey
            {
                LowerValue = "b",
                UpperValue = "B",
                Row = 3
            },

            new KeyboardKey
            {
                LowerValue = "n",
                UpperValue = "N",
                Row = 3
            },

            new KeyboardKey
            {
                LowerValue = "m",
                UpperValue = "M",
                Row = 3
            },
#endregion
        ];

        /// <summary>
        /// Returns the same list instance each time rather than a copy.
        /// </summary>
        private List<KeyboardKey> Keys
        {
            get
            {
                return _keys;
            }
        }

        /// <summary>
        /// Appends the chosen character; because C# string concatenation treats null as empty, a
        /// null Value plus "q" gives "q".
        /// </summary>
        private void KeyPressed(string value)
        {
            SetValue(Value + value);
        }

        private void SetMode(KeyboardMode mode)
        {
            Mode = mode;
        }

        /// <summary>
        /// Passes through SetValue rather than assigning directly, so a pending Shift is cleared
        /// too.
        /// </summary>
        private void Clear()
        {
            SetValue("");
        }

        /// <summary>
        /// The length check leaves an empty Value unchanged; otherwise the range drops the last
        /// character, so "abc" becomes "ab".
        /// </summary>
        private void Backspace()
        {
            if (Value.Length > 0)
            {
                SetValue(Value[..^1]);
            }
        }

        /// <summary>
        /// Closes with a successful result whose data is the current text, which the opener reads
        /// back.
        /// </summary>
        private void Ok()
        {
            MudDialog.Close(DialogResult.Ok(Value));
        }

        /// <summary>
        /// Closes as canceled, which tells the opener to keep its original text.
        /// </summary>
        private void Cancel()
        {
            MudDialog.Cancel();
        }

        /// <summary>
        /// One key with the character it types in each case and the row it belongs to.
        /// </summary>
        internal class KeyboardKey
        {
            public string UpperValue { get; set; }

            public string LowerValue { get; set; }

            public int Row { get; set; }
        }

        public enum KeyboardMode
        {
            Default,
            /// <summary>
            /// Shift applies to the next edit only, while Caps persists across edits.
            /// </summary>
            Shift,
            Caps
        }
    }
}
