/*
 * Returns an int and can change the caller's counter, which is passed by ref.
 */
namespace Dorroza.State.Processing
{
    internal interface IItemNumberGenerator
    {
        int Execute(bool ignored, ref int number);
    }
}
