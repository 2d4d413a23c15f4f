/*
 * Purges a directory path given an age in days, defaulting to seven, and returns a bool.
 */
namespace Dorroza.Ingestion.Printer.Logging;

internal interface IFilePurger
{
    bool Purge(string directoryPath, int daysOld = 7);
}
