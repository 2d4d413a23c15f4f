/*
 * Declares an empty class holding no state and having only a parameterless constructor.
 */
namespace Dorroza.Shell.Scripting
{
    class ButtonFunctionWrapper
    {
        public ButtonFunctionWrapper()
        {
        }

    }
}
