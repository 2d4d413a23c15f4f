/*
 * Checks a document posted to the API. It returns an error message when the document is null or
 * has no lines, and null when it is acceptable.
 */
using Dorroza.Api.Validation;
using Dorroza.Printing.Documents;

namespace Dorroza.Ingestion.Printer.Routing;

/// <summary>
/// Validates print documents supplied to the API.
/// </summary>
internal class DocumentValidator : IValidator<Document>
{
    /// <inheritdoc />
    public string? Validate(Document request)
    {
        if (request == null)
        {
            return "Document is required.";
        }

        // A null Lines and an empty Lines are both rejected.
        if (request.Lines == null || request.Lines.Count == 0)
        {
            return "Document must contain at least one line.";
        }

        return null;
    }
}
