/*
 * Takes a prompt and string choices and returns a choice as an int.
 */
namespace Dorroza.Shell.Scripting {
    public interface IScriptableButtonChooser {
        void AddChoice(string choice);
        void ClearChoices();
        int GetChoice();
        void SetPrompt(string prompt);
    }
}
