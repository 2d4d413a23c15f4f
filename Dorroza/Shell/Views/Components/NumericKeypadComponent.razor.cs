/*
 * Dialog content for entering a number, passcode or currency amount with on-screen digit buttons
 * and a text field. Value is the shared state: key buttons append to it, the text field writes it
 * through ValueChanged, and Clear empties it. IsValid parses Value against MinimumValue and
 * MaximumValue to drive the field's error flag and the OK button. Each render rebuilds the button
 * grid from Keys and asks KeyDisabled about every key, keeping the entry within MaximumDigits and,
 * for currency, two fraction digits. Ok closes the cascading dialog with a true result only when
 * valid; the close icon and Cancel cancel it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Dorroza.Components.Device;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorroza.Shell.Views.Components
{
    public class NumericKeypadComponent : ComponentBase
    {
        private const string CloseIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>";
        private const string BackspaceIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M22 3H7c-.69 0-1.23.35-1.59.88L0 12l5.41 8.11c.36.53.9.89 1.59.89h15c1.1 0 2-.9 2-2V5c0-1.1-.9-2-2-2zm-3 12.59L17.59 17 14 13.41 10.41 17 9 15.59 12.59 12 9 8.41 10.41 7 14 10.59 17.59 7 19 8.41 15.41 12 19 15.59z\"/>";

        [Inject]
        protected IJSRuntime JsRuntime { get; set; } = null;

        /// <summary>
        /// Cascaded by the hosting MudBlazor dialog; Ok, Cancel and the rendered title all read it.
        /// </summary>
        [CascadingParameter]
        private IMudDialogInstance MudDialog { get; set; } = null;

        [Parameter]
        public NumericKeypadType Type { get; set; }

        /// <summary>
        /// Total digits allowed, the two fraction digits included for currency.
        /// </summary>
        [Parameter]
        public byte MaximumDigits { get; set; }


        [Parameter]
        public decimal MaximumValue { get; set; }

        [Parameter]
        public decimal MinimumValue { get; set; }

        /// <summary>
        /// The current entry. It must be non-null when rendering, because KeyDisabled and
        /// KeyPressed call string methods on it.
        /// </summary>
        [Parameter]
        public string Value { get; set; }

        public string Title { get; set; }

        private MudTextField<string> textField = null;

        /// <summary>
        /// Parses Value with the current culture, so null, empty or non-numeric text gives false.
        /// Both bounds are inclusive: with MinimumValue 0 and MaximumValue 100, "100" is valid and
        /// "100.01" is not.
        /// </summary>
        public bool IsValid
        {
            get
            {
                decimal value;

                if (!Decimal.TryParse(Value, out value))
                    return false;

                if (value > MaximumValue)
                    return false;

                if (value < MinimumValue)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Builds a pattern of '0' placeholders from MaximumDigits: for currency, 6 gives
        /// "0000.00"; otherwise 6 gives "000000". Currency needs MaximumDigits of at least 2,
        /// because a negative count makes the string constructor throw.
        /// </summary>
        public PatternMask Mask
        {
            get
            {
                if (Type == NumericKeypadType.Currency)
                {
                    string integer = new string('0', MaximumDigits - 2);
                    string fraction = new string('0', 2);
                    return new PatternMask($"{integer}.{fraction}");
                }
                else
                    return new PatternMask(new string('0', MaximumDigits));
            }
        }

        public List<NumericKey> Keys { get; set; }

        /// <summary>
        /// Passcode entries are rendered as password input so the digits are masked; other types
        /// show plain text.
        /// </summary>
        public InputType InputType { get => Type == NumericKeypadType.Passcode ? InputType.Password : InputType.Text; }

        protected override void OnParametersSet()
        {
            base.OnParametersSet();

            // Rebuilt on every parameter set so that the first key of row 3 follows Type: a point
            // for currency, otherwise an empty label, which the render disables.
            Keys = new List<NumericKey>()
            {
                new NumericKey() { Value = "7", Row = 0 },
                new NumericKey() { Value = "8", Row = 0 },
                new NumericKey() { Value = "9", Row = 0 },

                new NumericKey() { Value = "4", Row = 1 },
                new NumericKey() { Value = "5", Row = 1 },
                new NumericKey() { Value = "6", Row = 1 },

                new NumericKey() { Value = "1", Row = 2 },
                new NumericKey() { Value = "2", Row = 2 },
                new NumericKey() { Value = "3", Row = 2 },

                new NumericKey() { Value = Type == NumericKeypadType.Currency ? "." : "", Row = 3 },
                new NumericKey() { Value = "0", Row = 3 },
            };
        }

        /// <summary>
        /// A key is disabled in three cases. The first is a second decimal point. The second is
        /// once two fraction digits are entered, which disables every key. The third is when no
        /// point is present and the integer part has reached its limit, except the point key for money.
        /// </summary>
        private bool KeyDisabled(string key)
        {
            if (key == ".")
            {
                if (Value.Contains('.'))
                {
                    return true;
                }
            }

            if (Value.Contains('.'))
            {
                // Counts the characters after the point: "12.5" gives 1, so keys stay enabled;
                // "12.50" gives 2, so every key, the point included, is disabled.
                if (Value.Substring(Value.IndexOf('.') + 1).Length >= 2)
                {
                    return true;
                }
            }
            else
            {
                if (Type == NumericKeypadType.Currency)
                {
                    // Currency keeps two of MaximumDigits for the fraction. With MaximumDigits 6,
                    // "1234" disables the digits, but the point stays enabled so the fraction can
                    // still be typed.
                    if (key != "." && Value.Length >= MaximumDigits - 2)
                    {
                        return true;
                    }
                }
                else
                {
                    // Without a point, non-currency input may use all MaximumDigits characters.
                    if (Value.Length >= MaximumDigits)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private void KeyPressed(string key)
        {
            // A second limit besides KeyDisabled; it ignores the point. With MaximumDigits 6,
            // "1234.5" holds five digits and accepts one more key, while "1234.56" accepts none.
            if (Value.Replace(".", "").Length >= MaximumDigits)
            {
                return;
            }

            Value += key;
        }

        /// <summary>
        /// Used both by the field's clear adornment and by the backspace-icon button, so either one
        /// empties the whole entry.
        /// </summary>
        public void Clear()
        {
            Value = string.Empty;
        }

        /// <summary>
        /// Does nothing while invalid, so pressing Enter on a bad entry leaves the dialog open; the
        /// dialog result carries only true, not the number.
        /// </summary>
        public void Ok()
        {
            if (IsValid)
            {
                MudDialog.Close(DialogResult.Ok(true));
            }
        }

        public void Cancel()
        {
            MudDialog.Cancel();
        }

        public void TextBoxKeyUp(KeyboardEventArgs e)
        {
            // Both Enter keys submit through Ok, which still checks IsValid.
            if (e.Code == "Enter" || e.Code == "NumpadEnter")
            {
                Ok();
            }
            else if (e.Code == "ArrowLeft" || e.Code == "ArrowRight")
            {

            }
        }

        public void TextBoxClick(MouseEventArgs e)
        {

        }

        /// <summary>
        /// Builds the markup by hand with explicit sequence numbers; each call site keeps a fixed
        /// number so Blazor's diff can match frames from one render to the next.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudBlazor.MudDialog>(0);
            builder.AddAttribute(1, "DialogContent", (RenderFragment)(content =>
            {
                content.OpenElement(2, "div");
                content.AddAttribute(3, "class", "keyboard-title");
                content.OpenComponent<MudIconButton>(4);
                content.AddAttribute(5, "Icon", CloseIcon);
                content.AddAttribute(6, "aria-label", "delete");
                content.AddAttribute(7, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                content.AddAttribute(8, "Style", "float: right;");
                content.CloseComponent();
                content.OpenElement(9, "span");
                // The heading text comes from the cascading dialog's Title, not from this
                // component's Title property.
                content.AddContent(10, MudDialog.Title);
                content.CloseElement();
                content.CloseElement();

                content.OpenElement(11, "div");
                content.AddAttribute(12, "style", "margin: 0px auto 2px auto;");
                content.OpenElement(13, "table");
                content.AddAttribute(14, "width", "90%");
                content.AddAttribute(15, "style", "margin: 0px auto;");
                content.OpenElement(16, "tr");
                content.OpenElement(17, "td");
                content.AddAttribute(18, "align", "right");
                content.OpenComponent<MudTextField<string>>(19);
                content.AddAttribute(20, "id", "keyboard-value");
                content.AddAttribute(21, "onkeyup", EventCallback.Factory.Create<KeyboardEventArgs>(this, TextBoxKeyUp));
                content.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, TextBoxClick));
                content.AddAttribute(23, "Variant", Variant.Outlined);
                content.AddAttribute(24, "Style", "width: 100%; text-align: center;");
                content.AddAttribute(25, "Class", "mb-2 keyboard-text");
                content.AddAttribute(26, "Adornment", Adornment.End);
                content.AddAttribute(27, "AdornmentIcon", Icons.Clear);
                content.AddAttribute(28, "InputType", InputType);
                content.AddAttribute(29, "OnAdornmentClick", EventCallback.Factory.Create<MouseEventArgs>(this, Clear));
                // Immediate makes the field report each keystroke, so Value, IsValid and the key
                // states update while typing instead of on blur.
                content.AddAttribute(30, "Immediate", true);
                // Marks the field as in error whenever Value is out of range or unparseable; the
                // empty ErrorText keeps any message from showing.
                content.AddAttribute(31, "Error", !IsValid);
                content.AddAttribute(32, "ErrorText", "");
                content.AddAttribute(33, "InputMode", InputMode.numeric);
                content.AddAttribute(34, "Value", Value);
                // Manual two-way binding: the field writes Value, and the next render passes it
                // back through the Value attribute.
                content.AddAttribute(35, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Value = value));
                content.AddComponentReferenceCapture(36, reference => textField = (MudTextField<string>)reference);
                content.CloseComponent();
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();

                // Rows 0 to 3 match the Row numbers assigned in Keys; sequence numbers 40 to 42
                // repeat on every pass of this loop.
                for (int row = 0; row <= 3; row++)
                {
                    // Copy of the loop counter used by the Where filter and the row 3 checks.
                    int currentRow = row;

                    content.OpenElement(40, "div");
                    content.AddAttribute(41, "style", "text-align: center; margin: 2px 0;");

                    foreach (NumericKey key in Keys.Where(k => k.Row == currentRow))
                    {
                        // In row 3 a key with an empty label, which is the point slot outside
                        // currency, is always disabled; every other key uses KeyDisabled.
                        bool disabled = currentRow == 3
                            ? string.IsNullOrEmpty(key.Value) || KeyDisabled(key.Value)
                            : KeyDisabled(key.Value);

                        AddKeyButton(content, 42, key, disabled);
                    }

                    // Row 3 ends with a backspace-icon button that clears the entire entry through
                    // Clear rather than removing one character.
                    if (currentRow == 3)
                    {
                        content.OpenComponent<MudButton>(43);
                        content.AddAttribute(44, "DropShadow", false);
                        content.AddAttribute(45, "Ripple", false);
                        content.AddAttribute(46, "Variant", Variant.Filled);
                        content.AddAttribute(47, "Color", Color.Default);
                        content.AddAttribute(48, "Class", "ma-1 keyboard-key");
                        content.AddAttribute(49, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Clear()));
                        content.AddAttribute(50, "ChildContent", (RenderFragment)(icon =>
                        {
                            icon.OpenComponent<MudIcon>(51);
                            icon.AddAttribute(52, "Icon", BackspaceIcon);
                            icon.CloseComponent();
                        }));
                        content.CloseComponent();
                    }

                    content.CloseElement();
                }
            }));
            builder.AddAttribute(60, "DialogActions", (RenderFragment)(actions =>
            {
                actions.OpenComponent<MudButton>(61);
                actions.AddAttribute(62, "DropShadow", false);
                actions.AddAttribute(63, "Ripple", false);
                actions.AddAttribute(64, "Variant", Variant.Filled);
                actions.AddAttribute(65, "Color", Color.Primary);
                // Disabled under the same IsValid condition that Ok checks, so the button and
                // Enter agree.
                actions.AddAttribute(66, "Disabled", !IsValid);
                actions.AddAttribute(67, "Class", "keyboard-ok");
                actions.AddAttribute(68, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Ok()));
                actions.AddAttribute(69, "ChildContent", (RenderFragment)(text => text.AddContent(70, Dorroza.Shell.Resources.App.OK)));
                actions.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Wraps each button in a region so its inner sequence numbers start at 0 on their own;
        /// every key reuses the caller's sequence 42.
        /// </summary>
        private void AddKeyButton(RenderTreeBuilder builder, int sequence, NumericKey key, bool disabled)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudButton>(0);
            builder.AddAttribute(1, "DropShadow", false);
            builder.AddAttribute(2, "Ripple", false);
            builder.AddAttribute(3, "Variant", Variant.Filled);
            builder.AddAttribute(4, "Color", Color.Default);
            builder.AddAttribute(5, "Class", "ma-1 keyboard-key");
            // Captures this key so each button appends its own label through KeyPressed.
            builder.AddAttribute(6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => KeyPressed(key.Value)));
            builder.AddAttribute(7, "Disabled", disabled);
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(text =>
            {
                text.OpenComponent<MudText>(9);
                text.AddAttribute(10, "ChildContent", (RenderFragment)(value => value.AddContent(11, key.Value)));
                text.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }
    }

    /// <summary>
    /// One keypad button: its label, which is also the text appended to Value, and the grid row it
    /// is drawn in.
    /// </summary>
    public class NumericKey
    {
        public int Row { get; set; }
        public string Value { get; set; } = null;
    }
}
