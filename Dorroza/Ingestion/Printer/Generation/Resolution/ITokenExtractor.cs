/*
 * Internal contract whose Extract call returns a list of string tokens.
 */
namespace Dorroza.Ingestion.Printer.Generation.Resolution;

internal interface ITokenExtractor
{
    List<string> Extract();
}
