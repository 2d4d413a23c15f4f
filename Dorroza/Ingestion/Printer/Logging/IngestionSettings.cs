/*
 * Holds one flag, Document, which defaults to false until set.
 */
namespace Dorroza.Ingestion.Printer.Logging
{
	class IngestionSettings
	{
		public bool Document { get;set; }
	}
}
