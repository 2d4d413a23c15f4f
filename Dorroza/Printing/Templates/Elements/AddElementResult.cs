/*
 * Outcomes of IParent.AddElement: accepted, child type refused, or a repeated single child
 * refused.
 */
namespace Dorroza.Printing.Templates.Elements
{
    internal enum AddElementResult
    {
        Success = 0,
        NotSupported = 1,
        Duplicate = 2
    }
}
