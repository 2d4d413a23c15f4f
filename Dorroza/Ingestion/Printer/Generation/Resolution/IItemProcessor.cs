/*
 * Runs item processing and returns the resulting template matches as a list.
 */
namespace Dorroza.Ingestion.Printer.Generation.Resolution;

public interface IItemProcessor
{
    List<TemplateMatch> Process();
}
