/*
 * Renders a MudBlazor button inside an inline-block span that carries Class and Style. ButtonStyle
 * recomputes an inline CSS string on each render from Style, the font, color and size parameters,
 * and the Disabled flag. BuildRenderTree applies that string to the button and passes MudColor,
 * Variant, Size and the icons straight through, with drop shadow and ripple turned off.
 */
using Dorroza.Components.Device;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Serilog;

namespace Dorroza.Shell.Views.Bases
{
    public class BaseButton : BaseComponent
    {
        [Parameter] public RenderFragment? ChildContent { get; set; }
        [Parameter] public string? Class { get; set; }
        [Parameter] public bool Disabled { get; set; } = false;
        [Parameter] public Color MudColor { get; set; } = MudBlazor.Color.Default;
        [Parameter] public string? Color { get; set; }
        [Parameter] public string? EndIcon { get; set; }
        [Parameter] public EventCallback<MouseEventArgs> OnClick { get; set; }
        [Parameter] public Size Size { get; set; } = Size.Large;
        [Parameter] public string? StartIcon { get; set; }
        [Parameter] public string? Style { get; set; }
        [Parameter] public object? Tag { get; set; } = null;
        [Parameter] public int? Height { get; set; }
        [Parameter] public int? Width { get; set; }
        [Parameter] public int? FontSize { get; set; }
        [Parameter] public string? FontColor { get; set; }
        [Parameter] public bool TitleCase { get; set; }

        [Parameter] public Variant Variant { get; set; } = Variant.Filled;

        /// <summary>
        /// Example trace: Style null, TitleCase false, FontSize 14, not Disabled, FontColor
        /// "white", Color null, Height 40 and Width null give "text-transform: none;font-size:
        /// 14px;line-height: 14px;color: white !important;height: 40px;".
        /// </summary>
        private string? ButtonStyle
        {
            get
            {
                // A null Style starts the builder empty, so the appended rules form the whole
                // string.
                System.Text.StringBuilder buttonStyle = new(Style);

                // Unless TitleCase is set, text-transform is reset so the label keeps the casing
                // it was given.
                if (!TitleCase)
                {
                    buttonStyle.Append($"text-transform: none;");
                }

                if (FontSize != null)
                {
                    buttonStyle.Append($"font-size: {FontSize}px;");
                    // The line height is set equal to the font size, which keeps the text box as
                    // tall as the font.
                    buttonStyle.Append($"line-height: {FontSize}px;");
                }

                // When Disabled, both custom colors are skipped so the disabled appearance is not
                // painted over. The !important flags let the custom colors win over the color
                // rules tied to MudColor.
                if (!Disabled)
                {
                    if (!string.IsNullOrEmpty(FontColor))
                    {
                        buttonStyle.Append($"color: {FontColor} !important;");
                    }
                    if (!string.IsNullOrEmpty(Color))
                    {
                        buttonStyle.Append($"background-color: {Color} !important;");
                    }
                }

                if (Height != null)
                {
                    buttonStyle.Append($"height: {Height}px;");
                }

                if (Width != null)
                {
                    buttonStyle.Append($"width: {Width}px;");
                }

                return buttonStyle.ToString();
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "span");
            builder.AddAttribute(1, "class", Class);
            // Style is also the first part of ButtonStyle, so the caller's rules land on both the
            // span and the button.
            builder.AddAttribute(2, "style", "display: inline-block; " + Style);
            builder.OpenComponent<MudButton>(3);
            builder.AddAttribute(4, "Color", MudColor);
            builder.AddAttribute(5, "Disabled", Disabled);
            builder.AddAttribute(6, "DropShadow", false);
            builder.AddAttribute(7, "Ripple", false);
            builder.AddAttribute(8, "EndIcon", EndIcon);
            builder.AddAttribute(9, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick));
            builder.AddAttribute(10, "Size", Size);
            builder.AddAttribute(11, "StartIcon", StartIcon);
            builder.AddAttribute(12, "Style", ButtonStyle);
            builder.AddAttribute(13, "Variant", Variant);
            // A null ChildContent adds nothing inside the button.
            builder.AddAttribute(14, "ChildContent", (RenderFragment)(content => content.AddContent(15, ChildContent)));
            builder.CloseComponent();
            builder.CloseElement();
        }
    }
}
