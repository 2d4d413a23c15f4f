/*
 * Converts between in-memory documents and their stored rows: a new document is serialized with
 * the serializer's current version, and a stored row is deserialized with the version it was saved
 * under.
 */
using Dorroza.Ingestion.Printer.Persistence;
using Dorroza.Printing.Documents;

namespace Dorroza.Ingestion.Printer.Processing;

internal class DocumentTranslator : IDocumentTranslator
{
	public DocumentTranslator(IDocumentSerializer documentSerializer)
	{
		_documentSerializer = documentSerializer;
	}

	public DocumentWithInfo ToDocumentWithInfo(Document document, bool clearPhone = false)
	{
		// The document may be mutated later (after we've serialized it),
		// so we want to serialize it now to ensure data integrity.
		var info = new DocumentInfo
		{
			ClearPhone = clearPhone,
			Document   = _documentSerializer.Serialize(document, false),
			Id         = Guid.NewGuid(),
			Time       = DateTimeOffset.Now,
			Version    = _documentSerializer.Version
		};

		return new DocumentWithInfo(document, info);
	}

	public DocumentWithInfo ToDocumentWithInfo(DocumentInfo info)
	{
		// Passing the saved Version lets rows written by an older serializer still be read.
		return new DocumentWithInfo(_documentSerializer.Deserialize(info.Document, info.Version), info);
	}

	private readonly IDocumentSerializer _documentSerializer;
}

internal class DocumentWithInfo(Document document, DocumentInfo info)
{
	internal Document Document { get; } = document;
	internal DocumentInfo Info { get; } = info;
	/// <summary>
	/// Read from the stored row, so the flag comes back with the document after a restart.
	/// </summary>
	internal bool ClearPhone => Info.ClearPhone;
}
