/*
 * Styles text blocks. Apply takes an element and a name-keyed style lookup and returns an
 * IDisposable.
 */
using System;
using System.Collections.Generic;
using Dorroza.Printing.Templates.Elements;

namespace Dorroza.Printing.Documents.Generation;

internal interface IStyler
{
	int StyleCount { get; }
	public IDisposable Apply(StyledElement styledElement, Dictionary<string, Style> styleLookup);
	void Style(TextBlock textBlock);
}
