using System.Text;

namespace Dorroza.Text;

/// <summary>
/// Implementation of <see cref="IEncodingFactory"/> on <see cref="Encoding"/>.
/// </summary>
internal class EncodingFactory : IEncodingFactory
{
    public IEncoding CreateUTF8() => new EncodingAdapter(new UTF8Encoding());

    private sealed class EncodingAdapter(Encoding encoding) : IEncoding
    {
        public byte[] GetBytes(string s) => encoding.GetBytes(s);
    }
}
