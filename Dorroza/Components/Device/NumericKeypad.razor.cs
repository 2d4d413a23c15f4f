/*
 * Shows a MudBlazor dialog with a text field and an on-screen keypad for entering a number. Once
 * the entered value parses and lies within the configured range, the dialog can close with an Ok
 * result. The Value parameter is the single piece of shared state: the keypad buttons append to
 * it, the text field writes to it through ValueChanged, and Clear empties it. Each render rereads
 * Value to decide which keys are disabled, whether the field shows an error and whether OK is
 * enabled. OnParametersSet runs before rendering and builds the key list that BuildDialogContent
 * lays out row by row.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace Dorroza.Components.Device
{
    /// <summary>
    /// A reusable dialog for capturing numeric input
    /// </summary>
    public class NumericKeypad : ComponentBase
    {
        [CascadingParameter] private IMudDialogInstance MudDialog { get; set; }
        [Inject] private IJSRuntime JsRuntime {get;set;}
        private MudTextField<string> textField;
        
        [Parameter] 
        public NumericKeypadType Type { get; set; }
        
        /// <summary>
        /// Counts digits only. For Currency, two of them are reserved for the decimal part, so 6
        /// allows four integer digits and two decimals.
        /// </summary>
        [Parameter]
        public byte MaximumDigits { get; set; }
        [Parameter]
        public decimal MaximumValue { get; set; }
        [Parameter]
        public decimal MinimumValue { get; set; } = 0;

        [Parameter]
        public string Value { get; set; }
        
        private string Title { get; set; }

        /// <summary>
        /// False for empty or non-numeric text because TryParse fails. The bounds are inclusive, so
        /// with MinimumValue 0 and MaximumValue 100 both "0" and "100" pass while "100.01" fails.
        /// This drives the field's error state, the OK button's Disabled flag and Ok itself.
        /// </summary>
        private bool IsValid
        {
            get
            {
                decimal decValue;
                if (!decimal.TryParse(Value, out decValue))
                    return false;

                if (decValue > MaximumValue)
                    return false;

                if (decValue < MinimumValue)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Builds a digit pattern from MaximumDigits: Currency with 6 digits yields "0000.00", and
        /// any other type with 6 yields "000000".
        /// </summary>
        private PatternMask Mask
        {
            get
            {
                if (Type == NumericKeypadType.Currency)
                {
                    string integerPlaces = new string('0',MaximumDigits-2);
                    string decimalPlaces = new string('0',2);
                    return new PatternMask(integerPlaces+"."+decimalPlaces);
                }
                else
                {
                    return new PatternMask(new string('0',MaximumDigits));
                }
            }
        }
        
private List<NumericKey> Keys { get; set; }

        protected override void OnParametersSet()
        {
            base.OnParametersSet();

            
            
            // Rebuilt on every parameter set so the bottom-left key follows Type: a decimal point
            // for Currency, otherwise an empty value that rendering shows as a disabled blank
            // button. Row numbers group the keys into the four button rows in list order.
            Keys = new List<NumericKey>()
            {
                new NumericKey {Value = "7", Row = 0},
                new NumericKey {Value = "8", Row = 0},
                new NumericKey {Value = "9", Row = 0},
                
                new NumericKey {Value = "4", Row = 1},
                new NumericKey {Value = "5", Row = 1},
                new NumericKey {Value = "6", Row = 1},
                
                new NumericKey {Value = "1", Row = 2},
                new NumericKey {Value = "2", Row = 2},
                new NumericKey {Value = "3", Row = 2},
                
                new NumericKey {Value = Type == NumericKeypadType.Currency ? "." :"", Row = 3},
                new NumericKey {Value = "0", Row = 3}
                
                
            };

        }

        /// <summary>
        /// Once Value holds a point, the result depends only on the decimal part: every key is
        /// disabled after two decimals ("12.34") and all stay enabled before that ("12.3"). Without
        /// a point, Currency disables digits once the integer part reaches MaximumDigits minus 2
        /// but leaves the point enabled, so with 6 digits "1234" blocks digits yet still accepts
        /// ".". Other types disable keys once the length reaches MaximumDigits.
        /// </summary>
        private bool KeyDisabled(string key)
        {
            // A second decimal point is never offered.
            if (key == "." && Value.Contains("."))
            {
                return true;
            }

            if (Value.Contains("."))
            {
                if (Value.Substring(Value.IndexOf(".") + 1).Length >= 2) 
                    return true;
                else
                    return false;
            }
            else
            {
                if (Type == NumericKeypadType.Currency)
                    return key != "." && Value.Length >= (MaximumDigits - 2);

                return Value.Length >= MaximumDigits;
            }
        }
        
        private void KeyPressed(string key)
        {

            // The limit counts digits only, so with MaximumDigits 6, "1234.56" rejects further
            // presses but "1234." still accepts one. This check applies regardless of the Disabled
            // state the buttons show.
            if (Value.Replace(".", "").Length >= MaximumDigits)
                return;
            
            Value += key;
        }

        private void Clear()
        {
            Value = string.Empty;
        }

        /// <summary>
        /// Does nothing while the value is invalid, so Enter on a bad entry leaves the dialog open.
        /// The dialog result carries true, not the entered number.
        /// </summary>
        private void Ok()
        {
            if (IsValid)
            {
                MudDialog.Close(DialogResult.Ok(true));
            }
        }

        private void Cancel()
        {
            MudDialog.Cancel();
        }


        /// <summary>
        /// Passcode input is masked in the text field; every other type shows plain text.
        /// </summary>
        public InputType InputType
        {
            get
            {
                if (Type == NumericKeypadType.Passcode)
                    return InputType.Password;

                return InputType.Text;
            }
        }

        /// <summary>
        /// Both the main and the numpad Enter keys submit through Ok, which applies the same
        /// validity check as the button.
        /// </summary>
        private void TextBoxKeyUp(KeyboardEventArgs e)
        {
            if(e.Code == "Enter"||e.Code== "NumpadEnter")
                Ok();
        }

        private void TextBoxClick(MouseEventArgs e)
        {

        }

        /// <summary>
        /// Sequence numbers are fixed per source position so Blazor's diff can match elements
        /// between renders. The dialog's content and actions are delegated to the two builder
        /// methods below.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.OpenComponent<MudBlazor.MudDialog>(1);
            builder.AddAttribute(2, "DialogContent", (RenderFragment)BuildDialogContent);
            builder.AddAttribute(3, "DialogActions", (RenderFragment)BuildDialogActions);
            builder.CloseComponent();
            builder.CloseElement();
        }

        private void BuildDialogContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "numpad-title");
            builder.OpenComponent<KonIconButton>(2);
            builder.AddAttribute(3, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>");
            builder.AddAttribute(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            builder.AddAttribute(5, "Style", "float: right;");
            builder.CloseComponent();
            builder.OpenElement(6, "span");
            // The heading text comes from the cascaded dialog instance, not from the private Title
            // property.
            builder.AddContent(7, MudDialog.Title);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "style", "margin: 0px auto 2px auto;");
            builder.OpenElement(10, "table");
            builder.AddAttribute(11, "width", "90%");
            builder.AddAttribute(12, "style", "margin: 0px auto;");
            builder.OpenElement(13, "tr");
            builder.OpenElement(14, "td");
            builder.AddAttribute(15, "align", "right");
            builder.OpenComponent<MudTextField<string>>(16);
            builder.AddAttribute(17, "id", "numpad-value");
            builder.AddAttribute(18, "onkeyup", EventCallback.Factory.Create<KeyboardEventArgs>(this, TextBoxKeyUp));
            builder.AddAttribute(19, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, TextBoxClick));
            builder.AddAttribute(20, "Variant", Variant.Outlined);
            builder.AddAttribute(21, "Style", "width: 100%; text-align: center;");
            builder.AddAttribute(22, "Class", "mb-2 numpad-text");
            builder.AddAttribute(23, "Adornment", Adornment.End);
            builder.AddAttribute(24, "AdornmentIcon", "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\"><path fill=\"currentColor\" d=\"M12,2C17.53,2 22,6.47 22,12C22,17.53 17.53,22 12,22C6.47,22 2,17.53 2,12C2,6.47 6.47,2 12,2M15.59,7L12,10.59L8.41,7L7,8.41L10.59,12L7,15.59L8.41,17L12,13.41L15.59,17L17,15.59L13.41,12L17,8.41L15.59,7Z\" /></svg>");
            builder.AddAttribute(25, "InputType", InputType);
            builder.AddAttribute(26, "OnAdornmentClick", EventCallback.Factory.Create<MouseEventArgs>(this, Clear));
            // Immediate makes the field push each keystroke through ValueChanged, so validity and
            // key states update while typing.
            builder.AddAttribute(27, "Immediate", true);
            // An empty ErrorText outlines the field as an error without showing a message.
            builder.AddAttribute(28, "Error", !IsValid);
            builder.AddAttribute(29, "ErrorText", "");
            builder.AddAttribute(30, "InputMode", InputMode.numeric);
            builder.AddAttribute(31, "Value", Value);
            // Typed input replaces Value directly without passing through KeyPressed's digit
            // count, so the keypad and the field share one Value.
            builder.AddAttribute(32, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Value = value));
            builder.AddComponentReferenceCapture(33, component => textField = (MudTextField<string>)component);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Rows 0 to 3 match the Row numbers assigned in OnParametersSet. The loop reuses the
            // same sequence numbers on each pass, which Blazor accepts for repeated content.
            for (int row = 0; row <= 3; row++)
            {
                builder.OpenElement(34, "div");
                builder.AddAttribute(35, "style", "text-align: center; margin: 2px 0;");

                foreach (var key in Keys.Where(k => k.Row == row))
                {
                    builder.OpenComponent<KonButton>(36);
                    builder.AddAttribute(37, "Ripple", false);
                    builder.AddAttribute(38, "Variant", Variant.Filled);
                    builder.AddAttribute(39, "Color", Color.Default);
                    builder.AddAttribute(40, "Class", "ma-1 numpad-key");
                    // The lambda captures the foreach variable, which C# scopes per iteration, so
                    // each button appends its own key value.
                    builder.AddAttribute(41, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => KeyPressed(key.Value)));
                    // The empty-valued key in row 3 is always disabled here, before KeyDisabled is
                    // consulted.
                    builder.AddAttribute(42, "Disabled", string.IsNullOrEmpty(key.Value) || KeyDisabled(key.Value));
                    builder.AddAttribute(43, "ChildContent", (RenderFragment)(content =>
                    {
                        content.OpenComponent<MudText>(44);
                        content.AddAttribute(45, "ChildContent", (RenderFragment)(text => text.AddContent(46, key.Value)));
                        content.CloseComponent();
                    }));
                    builder.CloseComponent();
                }

                // A clear button follows the last row's keys, using the same Clear handler as the
                // text field's adornment.
                if (row == 3)
                {
                    builder.OpenComponent<KonButton>(47);
                    builder.AddAttribute(48, "Ripple", false);
                    builder.AddAttribute(49, "Variant", Variant.Filled);
                    builder.AddAttribute(50, "Color", Color.Default);
                    builder.AddAttribute(51, "Class", "ma-1 numpad-key");
                    builder.AddAttribute(52, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Clear));
                    builder.AddAttribute(53, "ChildContent", (RenderFragment)(content =>
                    {
                        content.OpenComponent<MudIcon>(54);
                        content.AddAttribute(55, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M22 3H7c-.69 0-1.23.35-1.59.88L0 12l5.41 8.11c.36.53.9.89 1.59.89h15c1.1 0 2-.9 2-2V5c0-1.1-.9-2-2-2zm-3 12.59L17.59 17 14 13.41 10.41 17 9 15.59 12.59 12 9 8.41 10.41 7 14 10.59 17.59 7 19 8.41 15.41 12 19 15.59z\"/>");
                        content.CloseComponent();
                    }));
                    builder.CloseComponent();
                }

                builder.CloseElement();
            }
        }

        /// <summary>
        /// OK is disabled whenever IsValid fails, matching the check inside Ok.
        /// </summary>
        private void BuildDialogActions(RenderTreeBuilder builder)
        {
            builder.OpenComponent<KonButton>(0);
            builder.AddAttribute(1, "Ripple", false);
            builder.AddAttribute(2, "Variant", Variant.Filled);
            builder.AddAttribute(3, "Color", Color.Primary);
            builder.AddAttribute(4, "Disabled", !IsValid);
            builder.AddAttribute(5, "Class", "numpad-ok");
            builder.AddAttribute(6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Ok));
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(content => content.AddContent(8, Resources.OK)));
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Holds one keypad button: the text it appends and the row it renders in.
    /// </summary>
    class NumericKey
    {
        public string Value { get; set; }
        public int Row { get; set; }
    }
}
