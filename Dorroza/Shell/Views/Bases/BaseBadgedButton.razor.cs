/*
 * Renders a button overlaid by up to five badges: one at each corner and one at the bottom center.
 * All of it sits inside an inline-block span that carries Class and Style. BuildRenderTree nests
 * the badges so that each badge's child content is the next badge, and the innermost badge wraps
 * RenderButton, which hands the button parameters to BaseButton. Every badge routes its click
 * through OnBadgeClick, so a click on a badge raises the same OnClick as the button. GetBadeStyle
 * gives a badge whose color is Inherit the button's custom background and font colors.
 */
using Dorroza.Components.Device;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Serilog;

namespace Dorroza.Shell.Views.Bases
{
    public class BaseBadgedButton : BaseComponent
    {
        [Parameter] public RenderFragment? ChildContent { get; set; }
        [Parameter] public string? Class { get; set; }
        [Parameter] public bool Disabled { get; set; } = false;
        /// <summary>
        /// MudColor is the MudBlazor palette color handed to BaseButton, while Color is a raw CSS
        /// color string used for the button background and for Inherit-colored badges.
        /// </summary>
        [Parameter] public Color MudColor { get; set; } = MudBlazor.Color.Default;
        [Parameter] public string? Color { get; set; }
        [Parameter] public string? EndIcon { get; set; }
        [Parameter] public EventCallback<MouseEventArgs> OnClick { get; set; }
        [Parameter] public Size Size { get; set; } = Size.Large;
        [Parameter] public string? StartIcon { get; set; }
        [Parameter] public string? Style { get; set; }
        [Parameter] public object? Tag { get; set; } = null;
        [Parameter] public Variant Variant { get; set; } = Variant.Filled;

        /// <summary>
        /// Each badge position has the same five settings: text content, palette color, dot flag,
        /// icon and visibility. The Inherit default color is what lets GetBadeStyle apply the
        /// custom Color and FontColor to that badge.
        /// </summary>
        [Parameter] public string? TopLeftBadgeContent { get; set; }
        [Parameter] public Color TopLeftBadgeColor { get; set; } = MudBlazor.Color.Inherit;
        [Parameter] public bool TopLeftBadgeDot { get; set; } = false;
        [Parameter] public string? TopLeftBadgeIcon { get; set; }
        [Parameter] public bool TopLeftBadgeVisible { get; set; } = true;
        [Parameter] public string? TopRightBadgeContent { get; set; }
        [Parameter] public Color TopRightBadgeColor { get; set; } = MudBlazor.Color.Inherit;
        [Parameter] public bool TopRightBadgeDot { get; set; } = false;
        [Parameter] public string? TopRightBadgeIcon { get; set; }
        [Parameter] public bool TopRightBadgeVisible { get; set; } = true;

        [Parameter] public string? BottomLeftBadgeContent { get; set; }
        [Parameter] public Color BottomLeftBadgeColor { get; set; } = MudBlazor.Color.Inherit;
        [Parameter] public bool BottomLeftBadgeDot { get; set; } = false;
        [Parameter] public string? BottomLeftBadgeIcon { get; set; }
        [Parameter] public bool BottomLeftBadgeVisible { get; set; } = true;
        [Parameter] public string? BottomRightBadgeContent { get; set; }
        [Parameter] public Color BottomRightBadgeColor { get; set; } = MudBlazor.Color.Inherit;
        [Parameter] public bool BottomRightBadgeDot { get; set; } = false;
        [Parameter] public string? BottomRightBadgeIcon { get; set; }
        [Parameter] public bool BottomRightBadgeVisible { get; set; } = true;
        [Parameter] public string? BottomCenterBadgeContent { get; set; }
        [Parameter] public Color BottomCenterBadgeColor { get; set; } = MudBlazor.Color.Inherit;
        [Parameter] public bool BottomCenterBadgeDot { get; set; } = false;
        [Parameter] public string? BottomCenterBadgeIcon { get; set; }
        [Parameter] public bool BottomCenterBadgeVisible { get; set; } = true;

        /// <summary>
        /// These are pixel values passed to BaseButton unchanged; null leaves that dimension or
        /// font size unset there.
        /// </summary>
        [Parameter] public int? Height { get; set; }
        [Parameter] public int? Width { get; set; }
        [Parameter] public int? FontSize { get; set; }
        [Parameter] public string? FontColor { get; set; }
        [Parameter] public bool TitleCase { get; set; }

        /// <summary>
        /// This is the shared click handler for all five badges. The Disabled check here keeps a
        /// disabled button's badges from raising OnClick.
        /// </summary>
        private void OnBadgeClick()
        {
            if (!Disabled)
            {
                OnClick.InvokeAsync();
            }
        }

        /// <summary>
        /// Returns the extra CSS for one badge. For example, badge color Inherit, visible, not
        /// Disabled, Color "#ff0000" and FontColor "white" give "background-color: #ff0000;color:
        /// white;". Any other badge color gives an empty string.
        /// </summary>
        private string GetBadeStyle(Color color, bool visible)
        {
            string buttonStyle = string.Empty;

            // Hidden badges and badges with an explicit palette color get no custom style, and a
            // disabled button drops the custom colors as well.
            if (color == MudBlazor.Color.Inherit && visible)
            {
                if (!Disabled)
                {
                    if (!string.IsNullOrEmpty(Color))
                    {
                        buttonStyle += $"background-color: {Color};";
                    }
                    if (!string.IsNullOrEmpty(FontColor))
                    {
                        buttonStyle += $"color: {FontColor};";
                    }
                }
            }

            return buttonStyle;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "span");
            builder.AddAttribute(1, "class", Class);
            builder.AddAttribute(2, "style", "display: inline-block; " + Style);
            // Each lambda receives the builder for the enclosing badge's child content, so the
            // nesting runs TopLeft, TopRight, BottomLeft, BottomCenter, BottomRight, then the
            // button. BottomCenter therefore sits inside BottomLeft and outside BottomRight.
            AddBadge(builder, TopLeftBadgeContent, TopLeftBadgeColor, TopLeftBadgeDot, TopLeftBadgeIcon, TopLeftBadgeVisible, Origin.TopLeft,
                topRight => AddBadge(topRight, TopRightBadgeContent, TopRightBadgeColor, TopRightBadgeDot, TopRightBadgeIcon, TopRightBadgeVisible, Origin.TopRight,
                    bottomLeft => AddBadge(bottomLeft, BottomLeftBadgeContent, BottomLeftBadgeColor, BottomLeftBadgeDot, BottomLeftBadgeIcon, BottomLeftBadgeVisible, Origin.BottomLeft,
                        bottomCenter => AddBadge(bottomCenter, BottomCenterBadgeContent, BottomCenterBadgeColor, BottomCenterBadgeDot, BottomCenterBadgeIcon, BottomCenterBadgeVisible, Origin.BottomCenter,
                            bottomRight => AddBadge(bottomRight, BottomRightBadgeContent, BottomRightBadgeColor, BottomRightBadgeDot, BottomRightBadgeIcon, BottomRightBadgeVisible, Origin.BottomRight,
                                RenderButton)))));
            builder.CloseElement();
        }

        /// <summary>
        /// Sequence numbers 3 to 13 are reused at every nesting level. This works because each
        /// nested call writes into a separate child-content fragment, not into the outer builder.
        /// </summary>
        private void AddBadge(RenderTreeBuilder builder, string? content, Color color, bool dot, string? icon, bool visible, Origin origin, RenderFragment childContent)
        {
            builder.OpenComponent<MudBadge>(3);
            builder.AddAttribute(4, "Overlap", true);
            builder.AddAttribute(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnBadgeClick));
            // The cast selects the object overload of AddAttribute, so the string is passed as an
            // object value.
            builder.AddAttribute(6, "Content", (object?)content);
            builder.AddAttribute(7, "Color", color);
            builder.AddAttribute(8, "Dot", dot);
            builder.AddAttribute(9, "Icon", icon);
            builder.AddAttribute(10, "Visible", visible);
            builder.AddAttribute(11, "Origin", origin);
            // The style is computed per badge from that badge's own color and visibility, so only
            // Inherit-colored visible badges pick up the button colors.
            builder.AddAttribute(12, "Style", GetBadeStyle(color, visible));
            builder.AddAttribute(13, "ChildContent", childContent);
            builder.CloseComponent();
        }

        /// <summary>
        /// Forwards the button settings to BaseButton. Class and Style are not forwarded; they
        /// reach only the outer span.
        /// </summary>
        private void RenderButton(RenderTreeBuilder builder)
        {
            builder.OpenComponent<BaseButton>(0);
            builder.AddAttribute(1, "MudColor", MudColor);
            builder.AddAttribute(2, "Color", Color);
            builder.AddAttribute(3, "Disabled", Disabled);
            builder.AddAttribute(4, "EndIcon", EndIcon);
            // The button gets the caller's OnClick directly, so a click on the button does not go
            // through OnBadgeClick.
            builder.AddAttribute(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick));
            builder.AddAttribute(6, "Size", Size);
            builder.AddAttribute(7, "StartIcon", StartIcon);
            builder.AddAttribute(8, "Variant", Variant);
            builder.AddAttribute(9, "Height", Height);
            builder.AddAttribute(10, "Width", Width);
            builder.AddAttribute(11, "FontColor", FontColor);
            builder.AddAttribute(12, "FontSize", FontSize);
            builder.AddAttribute(13, "TitleCase", TitleCase);
            // Wrapping ChildContent in a new fragment means a null ChildContent simply adds
            // nothing inside the button.
            builder.AddAttribute(14, "ChildContent", (RenderFragment)(content => content.AddContent(15, ChildContent)));
            builder.CloseComponent();
        }
    }
}
