/*
 * Holds one stored row per queued document so it survives a restart until processed.
 */
namespace Dorroza.Ingestion.Printer.Persistence;

internal class DocumentInfo
{
	public bool ClearPhone { get; set; }
	public string Document { get; set; }
	public Guid Id { get; set; }
	public DateTimeOffset Time { get; set; }
	public int Version { get; set; }
}
