/*
 * Keeps a stack of style layers that text blocks are styled from. Apply pushes a named style from
 * the lookup and then the element's own overrides, and returns a handle whose disposal pops a
 * layer. Style resolves each text property from the top layer down and leaves properties that no
 * layer sets untouched. Handles must therefore be disposed in reverse order of application.
 */
using System;
using System.Collections.Generic;
using Dorroza.Printing.Templates;
using Dorroza.Printing.Templates.Elements;

namespace Dorroza.Printing.Documents.Generation;

internal class Styler : IStyler
{
    public int StyleCount => _styles.Count;

    /// <summary>
    /// Returns null when the element names no style and sets no property itself; in that case
    /// nothing is pushed and nothing needs disposing.
    /// </summary>
    public IDisposable? Apply(StyledElement styledElement, Dictionary<string,Style> styleLookup)
    {
        var applied = OverridesStyles(styledElement);

        if (styledElement.Style == null)
        {
            if (applied)
            {
                return Apply(styledElement);
            }
            return null;
        }
        
        // A style name missing from the lookup throws KeyNotFoundException from the dictionary
        // indexer.
        var style = styleLookup[styledElement.Style];

        var appliedStyle = Apply(style);
        
        // The overrides are pushed after the named style, so they sit on top and win wherever both
        // set a property.
        if (applied)
        {
            return new CompositeDisposable(Apply(styledElement),appliedStyle); 
        }

        return appliedStyle;
    }

    public void Style(TextBlock textBlock)
    {
        // With no layers applied, the text block keeps all its current values.
        if (_styles.Count == 0)
        {
            return;
        }
        
        var bold = GetEffectiveValue(i => i.Bold);
        if (bold != null)
        {
            textBlock.Bold = bold.Value;
        }

        var color = GetEffectiveValue(i => i.Color);
        if (color != null)
        {
            textBlock.Color = color.Value;
        }

        var doubleStrike = GetEffectiveValue(i => i.DoubleStrike);
        if (doubleStrike != null)
        {
            textBlock.DoubleStrike = doubleStrike.Value;
        }

        var font = GetEffectiveValue(i => i.Font);
        if (font != null)
        {
            textBlock.Font = font.Value;
        }

        var height = GetEffectiveValue(i => i.Height);
        if (height != null)
        {
            textBlock.Height = height.Value;
        }

        var reverse = GetEffectiveValue(i => i.Reverse);
        if (reverse != null)
        {
            textBlock.Reverse = reverse.Value;
        }

        var smooth = GetEffectiveValue(i => i.Smooth);
        if (smooth != null)
        {
            textBlock.Smooth = smooth.Value;
        }

        var templateUnderline = GetEffectiveValue(i => i.Underline);
        if (templateUnderline != null)
        {
            textBlock.Underline = GetUnderline(templateUnderline.Value);
        }

        var width = GetEffectiveValue(i => i.Width);
        if (width != null)
        {
            textBlock.Width = width.Value;
        }
    }

    private AppliedStyle Apply(StyleProperties style)
    {
        Push(style);
        return new AppliedStyle(this);
    }

    private T? GetEffectiveValue<T>(Func<StyleProperties, T?> propertyFunc)
    {
        // take the first style with a value, starting from the most recently applied one
        foreach (var style in _styles)
        {
            var value = propertyFunc(style);
            if (value != null)
            {
                return value;
            }
        }

        // Reached only when no layer sets the property; callers treat the resulting null as leave
        // unchanged.
        return default;
    }

    private static Underline GetUnderline(Templates.Underline underline)
    {
        // Any template value other than Double or Single maps to Underline.None.
        return underline switch
        {
            Templates.Underline.Double => Underline.Double,
            Templates.Underline.Single => Underline.Single,
            _ => Underline.None,
        };
    }

    /// <summary>
    /// Determines whether the element overrides any styles.
    /// </summary>
    private static bool OverridesStyles(StyledElement element)
    {
        // The element is read through StyleProperties, and setting any one of the nine properties
        // counts as an override.
        var styles = element as StyleProperties;

        return styles.Bold != null
               || styles.Color != null
               || styles.DoubleStrike != null
               || styles.Font != null
               || styles.Height != null
               || styles.Reverse != null
               || styles.Smooth != null
               || styles.Underline != null
               || styles.Width != null;
    }

    private void Pop()
    {
        _ = _styles.Pop();
    }

    private void Push(StyleProperties style)
    {
        _styles.Push(style);
    }

    private readonly Stack<StyleProperties> _styles = new();

    private class AppliedStyle(Styler styler): IDisposable
    {
        private readonly Styler _styler = styler;

        /// <summary>
        /// Pops whatever layer is on top, not necessarily the one this handle pushed. Each call
        /// pops again, so a handle must be disposed exactly once.
        /// </summary>
        public void Dispose()
        {
            _styler.Pop();
        }
    }
}
