/*
 * Creates an IEncoding for UTF-8 text.
 */
namespace Dorroza.Text;

public interface IEncodingFactory
{
    IEncoding CreateUTF8();
}
