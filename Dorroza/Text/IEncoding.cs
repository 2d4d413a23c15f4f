/*
 * Converts a string to bytes through an encoding behind an interface.
 */
namespace Dorroza.Text;

public interface IEncoding
{
    byte[] GetBytes(string s);
}
