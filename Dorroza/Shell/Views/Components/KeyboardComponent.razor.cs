/*
 * An on-screen keyboard for a MudBlazor dialog, which edits one string value through a text field,
 * four rows of character keys, Caps and Shift toggles, a space bar and an OK action. Every edit (a
 * key button, space, backspace, the clear adornment or typing in the field) is written through the
 * Value setter, which also turns Shift on and off for title-case entry. GetValue reads the current
 * Mode when a key label is rendered and again when the key is clicked, so a mode change re-labels
 * the same key list on the next render. OK closes the cascaded dialog instance only while IsValid
 * holds, and the title-bar icon cancels it. The whole tree is built by hand with RenderTreeBuilder
 * rather than from Razor markup.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using static Dorroza.Shell.Resources;
using KeyboardMode = Dorroza.Shell.Dialogs.Keyboard.KeyboardDialog.KeyboardMode;

namespace Dorroza.Shell.Views.Components
{
    public class KeyboardComponent : ComponentBase
    {
        /// <summary>
        /// Raw SVG path markup handed to MudIconButton as its Icon for the title-bar button that
        /// cancels the dialog.
        /// </summary>
        private const string CloseIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>";

        /// <summary>
        /// Starts empty rather than null. Value can still become null later through the text
        /// field's ValueChanged callback, and the members below handle that case.
        /// </summary>
        private string _value = "";
        /// <summary>
        /// Row picks the on-screen row, and list order is left-to-right order, because BuildKeyRow
        /// filters with Where, which keeps order. Rows hold 12, 11, 11 and 10 keys. The "@" key has
        /// the same character in both slots, so it types "@" in every mode.
        /// </summary>
        private readonly List<KeyboardKey> _keys = new()
        {
            new KeyboardKey() { LowerValue = "1", UpperValue = "!", Row = 0 },
            new KeyboardKey() { LowerValue = "2", UpperValue = "@", Row = 0 },
            new KeyboardKey() { LowerValue = "3", UpperValue = "#", Row = 0 },
            new KeyboardKey() { LowerValue = "4", UpperValue = "$", Row = 0 },
            new KeyboardKey() { LowerValue = "5", UpperValue = "%", Row = 0 },
            new KeyboardKey() { LowerValue = "6", UpperValue = "^", Row = 0 },
            new KeyboardKey() { LowerValue = "7", UpperValue = "&", Row = 0 },
            new KeyboardKey() { LowerValue = "8", UpperValue = "*", Row = 0 },
            new KeyboardKey() { LowerValue = "9", UpperValue = "(", Row = 0 },
            new KeyboardKey() { LowerValue = "0", UpperValue = ")", Row = 0 },
            new KeyboardKey() { LowerValue = "-", UpperValue = "_", Row = 0 },
            new KeyboardKey() { LowerValue = "=", UpperValue = "+", Row = 0 },
            new KeyboardKey() { LowerValue = "q", UpperValue = "Q", Row = 1 },
            new KeyboardKey() { LowerValue = "w", UpperValue = "W", Row = 1 },
            new KeyboardKey() { LowerValue = "e", UpperValue = "E", Row = 1 },
            new KeyboardKey() { LowerValue = "r", UpperValue = "R", Row = 1 },
            new KeyboardKey() { LowerValue = "t", UpperValue = "T", Row = 1 },
            new KeyboardKey() { LowerValue = "y", UpperValue = "Y", Row = 1 },
            new KeyboardKey() { LowerValue = "u", UpperValue = "U", Row = 1 },
            new KeyboardKey() { LowerValue = "i", UpperValue = "I", Row = 1 },
            new KeyboardKey() { LowerValue = "o", UpperValue = "O", Row = 1 },
            new KeyboardKey() { LowerValue = "p", UpperValue = "P", Row = 1 },
            new KeyboardKey() { LowerValue = "@", UpperValue = "@", Row = 1 },
            new KeyboardKey() { LowerValue = "a", UpperValue = "A", Row = 2 },
            new KeyboardKey() { LowerValue = "s", UpperValue = "S", Row = 2 },
            new KeyboardKey() { LowerValue = "d", UpperValue = "D", Row = 2 },
            new KeyboardKey() { LowerValue = "f", UpperValue = "F", Row = 2 },
            new KeyboardKey() { LowerValue = "g", UpperValue = "G", Row = 2 },
            new KeyboardKey() { LowerValue = "h", UpperValue = "H", Row = 2 },
            new KeyboardKey() { LowerValue = "j", UpperValue = "J", Row = 2 },
            new KeyboardKey() { LowerValue = "k", UpperValue = "K", Row = 2 },
            new KeyboardKey() { LowerValue = "l", UpperValue = "L", Row = 2 },
            new KeyboardKey() { LowerValue = ";", UpperValue = ":", Row = 2 },
            new KeyboardKey() { LowerValue = "'", UpperValue = "\"", Row = 2 },
            new KeyboardKey() { LowerValue = "z", UpperValue = "Z", Row = 3 },
            new KeyboardKey() { LowerValue = "x", UpperValue = "X", Row = 3 },
            new KeyboardKey() { LowerValue = "c", UpperValue = "C", Row = 3 },
            new KeyboardKey() { LowerValue = "v", UpperValue = "V", Row = 3 },
            new KeyboardKey() { LowerValue = "b", UpperValue = "B", Row = 3 },
            new KeyboardKey() { LowerValue = "n", UpperValue = "N", Row = 3 },
            new KeyboardKey() { LowerValue = "m", UpperValue = "M", Row = 3 },
            new KeyboardKey() { LowerValue = ",", UpperValue = "<", Row = 3 },
            new KeyboardKey() { LowerValue = ".", UpperValue = ">", Row = 3 },
            new KeyboardKey() { LowerValue = "/", UpperValue = "?", Row = 3 },
        };
        /// <summary>
        /// Assigned by the component reference capture in BuildDialogContent, so it stays null
        /// until the text field has rendered once.
        /// </summary>
        private MudTextField<string?> textField = null!;

        /// <summary>
        /// Cascaded by the MudBlazor dialog host. Ok, Cancel and the title text all use it, so the
        /// component has to be shown as a dialog.
        /// </summary>
        [CascadingParameter] IMudDialogInstance MudDialog { get; set; } = null!;
        [Inject] protected IJSRuntime JsRuntime { get; set; } = null!;

        [Parameter] public bool Required { get; set; }
        /// <summary>
        /// The setter holds the title-case rule. With TitleCase on, Value "" sets Shift, typing "J"
        /// gives "J" and drops Shift back to Default, and typing " " gives "J " and sets Shift
        /// again. Caps is never changed here. With TitleCase off, a Shift the user chose lasts for
        /// one edit only.
        /// </summary>
        [Parameter] public string? Value 
        {
            get => _value;
            set
            {
                _value = value;
                
                if (TitleCase && (string.IsNullOrEmpty(_value) || _value.EndsWith(' ')) && Mode != KeyboardMode.Caps)
                {
                    Mode = KeyboardMode.Shift;
                }
                else if (Mode == KeyboardMode.Shift)
                {
                    Mode = KeyboardMode.Default;
                }
            } 
        }
        [Parameter] public bool TitleCase { get; set; }
        /// <summary>
        /// Also passed to the text field. If it is left at 0, KeysDisabled is true for any non-null
        /// Value, so the character keys and the space bar render disabled.
        /// </summary>
        [Parameter] public int MaxLength { get; set; }
        public string Title { get; set; } = "";
        public KeyboardMode Mode { get; set; } = KeyboardMode.Default;
        /// <summary>
        /// When Value is null, the lifted comparison yields false and the keys stay enabled. With
        /// MaxLength 10 and a 10-character Value, the keys and space bar disable, while backspace
        /// and clear stay enabled.
        /// </summary>
        public bool KeysDisabled => Value?.Length >= MaxLength;
        /// <summary>
        /// When Required is set, a whitespace-only value such as "   " is invalid. The OK button's
        /// Disabled state, the text field's Error flag and the guard in Ok all read this.
        /// </summary>
        public bool IsValid => (!Required || !string.IsNullOrWhiteSpace(Value));
        public string Space => " ";
        /// <summary>
        /// Shift and Caps both give the upper character. They differ only in that the Value setter
        /// resets Shift after the next edit and leaves Caps alone.
        /// </summary>
        public string GetValue(KeyboardKey key) 
        {
            if (Mode == KeyboardMode.Default)
            {
                return key.LowerValue;
            }
            else
            {
                return key.UpperValue;
            }
        }
        public List<KeyboardKey> Keys => _keys;

        /// <summary>
        /// Concatenating onto a null Value gives just the key string. The length limit is not
        /// checked here; it relies on the buttons being disabled through KeysDisabled.
        /// </summary>
        public void KeyPressed(string? value) => Value += value;
        public void SetMode(KeyboardMode mode) => Mode = mode;
        /// <summary>
        /// Goes through the setter, so with TitleCase on, clearing turns Shift back on.
        /// </summary>
        public void Clear() => Value = "";
        /// <summary>
        /// The guard is needed because the range [0..^1] cannot be taken from an empty string; "ab"
        /// becomes "a". The result goes through the setter, so with TitleCase on, deleting back to
        /// a trailing space turns Shift on again.
        /// </summary>
        public void Backspace()
        {
            if (!string.IsNullOrEmpty(Value))
            {
                Value = Value[0..^1];
            }
        }
        /// <summary>
        /// Returns without closing when the value is invalid. Both the OK button and the Enter key
        /// arrive here.
        /// </summary>
        public void Ok()
        {
            if (IsValid)
            {
                MudDialog.Close(DialogResult.Ok(true));
            }
        }
        public void Cancel() => MudDialog.Cancel();
        /// <summary>
        /// Matches on KeyboardEventArgs.Code, so both the main Enter key and the keypad Enter
        /// submit.
        /// </summary>
        public void TextBoxKeyUp(KeyboardEventArgs e)
        {
            if (e.Code == "Enter" || e.Code == "NumpadEnter")
            {
                Ok();
            }
            else if (e.Code == "ArrowLeft" || e.Code == "ArrowRight")
            {
                return;
            }
        }
        public void TextBoxClick(MouseEventArgs e)
        {
        }

        /// <summary>
        /// Wraps the content and action fragments in a MudDialog. Sequence numbers are fixed
        /// literals so that Blazor can diff the tree between renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudDialog>(0);
            builder.AddAttribute(1, "DialogContent", (RenderFragment)BuildDialogContent);
            builder.AddAttribute(2, "DialogActions", (RenderFragment)BuildDialogActions);
            builder.CloseComponent();
        }

        /// <summary>
        /// Lays out, top to bottom, the title bar, a table holding the text field and the backspace
        /// button, key rows 0 to 3 (rows 2 and 3 led by the Caps and Shift toggles) and the space
        /// bar. Each block starts a new range of sequence numbers.
        /// </summary>
        private void BuildDialogContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "keyboard-title");
            builder.OpenComponent<MudIconButton>(2);
            builder.AddAttribute(3, "Icon", CloseIcon);
            builder.AddAttribute(4, "aria-label", "delete");
            builder.AddAttribute(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            builder.AddAttribute(6, "Style", "float: right;");
            builder.CloseComponent();
            builder.OpenElement(7, "span");
            // The header text comes from the cascaded dialog instance, not from the Title
            // property.
            builder.AddContent(8, MudDialog.Title);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "style", "margin: auto;");
            builder.AddAttribute(12, "class", "keyboard");

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "style", "margin: 0px auto 2px auto;");
            builder.OpenElement(15, "table");
            builder.AddAttribute(16, "width", "90%");
            builder.AddAttribute(17, "style", "margin: 0px auto;");
            builder.OpenElement(18, "tr");
            builder.OpenElement(19, "td");
            builder.AddAttribute(20, "align", "right");
            // Bound both ways through Value and ValueChanged. With Immediate set, each physical
            // keystroke updates Value and runs the setter's Shift logic, the same as an on-screen
            // key.
            builder.OpenComponent<MudTextField<string?>>(21);
            builder.AddAttribute(22, "id", "keyboard-value");
            builder.AddAttribute(23, "Required", Required);
            builder.AddAttribute(24, "RequiredError", "");
            // Passed as a plain attribute. Enter pressed inside the field submits through
            // TextBoxKeyUp.
            builder.AddAttribute(25, "onkeyup", (object)EventCallback.Factory.Create<KeyboardEventArgs>(this, TextBoxKeyUp));
            builder.AddAttribute(26, "onclick", (object)EventCallback.Factory.Create<MouseEventArgs>(this, TextBoxClick));
            builder.AddAttribute(27, "Variant", Variant.Outlined);
            builder.AddAttribute(28, "Style", "width: 100%;");
            builder.AddAttribute(29, "Class", "mb-2 keyboard-text");
            builder.AddAttribute(30, "Adornment", Adornment.End);
            builder.AddAttribute(31, "AdornmentIcon", Icons.Clear);
            builder.AddAttribute(32, "Error", !IsValid);
            builder.AddAttribute(33, "MaxLength", MaxLength);
            // The end adornment's clear icon empties the value through Clear.
            builder.AddAttribute(34, "OnAdornmentClick", EventCallback.Factory.Create<MouseEventArgs>(this, Clear));
            builder.AddAttribute(35, "Immediate", true);
            builder.AddAttribute(36, "Value", Value);
            builder.AddAttribute(37, "ValueChanged", EventCallback.Factory.Create<string?>(this, value => Value = value));
            builder.AddComponentReferenceCapture(38, component => textField = (MudTextField<string?>)component);
            builder.CloseComponent();
            builder.CloseElement();
            builder.OpenElement(40, "td");
            builder.AddAttribute(41, "width", "120px");
            builder.OpenComponent<MudButton>(42);
            builder.AddAttribute(43, "Variant", Variant.Filled);
            builder.AddAttribute(44, "Color", Color.Default);
            builder.AddAttribute(45, "Class", "ma-1 keyboard-backspace");
            builder.AddAttribute(46, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Backspace));
            builder.AddAttribute(47, "ChildContent", IconContent(Icons.Backspace));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(50, "div");
            builder.AddAttribute(51, "style", "text-align: center; margin: 2px 0;");
            // BuildKeyRow numbers its buttons from 0 in a loop. The region gives those numbers
            // their own space so they cannot collide with the sequence numbers around them.
            builder.OpenRegion(52);
            BuildKeyRow(builder, 0);
            builder.CloseRegion();
            builder.CloseElement();

            builder.OpenElement(60, "div");
            builder.AddAttribute(61, "style", "margin: 4px 0;");
            builder.OpenComponent<MudButton>(62);
            builder.AddAttribute(63, "Variant", Variant.Text);
            builder.AddAttribute(64, "Color", Color.Default);
            builder.AddAttribute(65, "Class", "ma-1 keyboard-key");
            builder.CloseComponent();
            builder.OpenRegion(66);
            BuildKeyRow(builder, 1);
            builder.CloseRegion();
            builder.CloseElement();

            builder.OpenElement(70, "div");
            builder.AddAttribute(71, "style", "margin: 2px 0;");
            builder.OpenRegion(72);
            // The Caps toggle sits at the start of row 2 and the Shift toggle at the start of row
            // 3.
            BuildModeButton(builder, KeyboardMode.Caps, "ma-1 keyboard-caps", Icons.Caps);
            builder.CloseRegion();
            builder.OpenRegion(73);
            BuildKeyRow(builder, 2);
            builder.CloseRegion();
            builder.CloseElement();

            builder.OpenElement(80, "div");
            builder.AddAttribute(81, "style", "margin: 2px 0;");
            builder.OpenRegion(82);
            BuildModeButton(builder, KeyboardMode.Shift, "ma-1 keyboard-shift", Icons.Shift);
            builder.CloseRegion();
            builder.OpenRegion(83);
            BuildKeyRow(builder, 3);
            builder.CloseRegion();
            builder.CloseElement();

            builder.OpenElement(90, "div");
            builder.AddAttribute(91, "style", "text-align: center; margin: 2px 0;");
            builder.OpenComponent<MudButton>(92);
            builder.AddAttribute(93, "DropShadow", false);
            builder.AddAttribute(94, "Ripple", false);
            builder.AddAttribute(95, "Variant", Variant.Filled);
            builder.AddAttribute(96, "Color", Color.Default);
            builder.AddAttribute(97, "Class", "ma-1 mx-8 keyboard-space");
            // Types a space through KeyPressed, so the setter can arm Shift for the next word. It
            // disables together with the character keys.
            builder.AddAttribute(98, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => KeyPressed(Space)));
            builder.AddAttribute(99, "Disabled", KeysDisabled);
            builder.AddAttribute(100, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resources.App.Space)));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// OK's Disabled state is worked out again on every render, so it follows IsValid as the
        /// value changes.
        /// </summary>
        private void BuildDialogActions(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudButton>(0);
            builder.AddAttribute(1, "DropShadow", false);
            builder.AddAttribute(2, "Ripple", false);
            builder.AddAttribute(3, "Variant", Variant.Filled);
            builder.AddAttribute(4, "Color", Color.Primary);
            builder.AddAttribute(5, "Disabled", !IsValid);
            builder.AddAttribute(6, "Class", "keyboard-ok");
            builder.AddAttribute(7, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Ok()));
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resources.App.OK)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Each click lambda captures its own key, because a C# foreach variable is fresh on each
        /// iteration. The character typed is read through GetValue at click time, not at render
        /// time.
        /// </summary>
        private void BuildKeyRow(RenderTreeBuilder builder, int row)
        {
            foreach (var key in Keys.Where(i => i.Row == row))
            {
                builder.OpenComponent<MudButton>(0);
                builder.AddAttribute(1, "DropShadow", false);
                builder.AddAttribute(2, "Ripple", false);
                builder.AddAttribute(3, "Variant", Variant.Filled);
                builder.AddAttribute(4, "Color", Color.Default);
                builder.AddAttribute(5, "Class", "ma-1 keyboard-key");
                builder.AddAttribute(6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => KeyPressed(GetValue(key))));
                builder.AddAttribute(7, "Disabled", KeysDisabled);
                builder.AddAttribute(8, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<MudText>(0);
                    content.AddAttribute(1, "ChildContent", (RenderFragment)(text => text.AddContent(0, GetValue(key))));
                    content.CloseComponent();
                }));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Pressing an active toggle returns to Default; pressing an inactive one switches to its
        /// mode. For example, Shift pressed while in Caps replaces Caps, and the active toggle
        /// shows in Color.Dark.
        /// </summary>
        private void BuildModeButton(RenderTreeBuilder builder, KeyboardMode mode, string cssClass, string icon)
        {
            var active = Mode == mode;
            builder.OpenComponent<MudButton>(0);
            builder.AddAttribute(1, "DropShadow", false);
            builder.AddAttribute(2, "Ripple", false);
            builder.AddAttribute(3, "Variant", Variant.Filled);
            builder.AddAttribute(4, "Color", active ? Color.Dark : Color.Default);
            builder.AddAttribute(5, "Class", cssClass);
            builder.AddAttribute(6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetMode(active ? KeyboardMode.Default : mode)));
            builder.AddAttribute(7, "ChildContent", IconContent(icon));
            builder.CloseComponent();
        }

        /// <summary>
        /// Static helper that wraps an icon string in a MudIcon fragment, used as button content
        /// for backspace, Caps and Shift.
        /// </summary>
        private static RenderFragment IconContent(string icon) => builder =>
        {
            builder.OpenComponent<MudIcon>(0);
            builder.AddAttribute(1, "Icon", icon);
            builder.CloseComponent();
        };
    }
}
