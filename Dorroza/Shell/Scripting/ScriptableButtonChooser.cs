/*
 * Lets a script build a list of choices, set an optional prompt, and then block until a button is
 * picked. Choices are numbered from 1 in the order they were added, so a list of A and B returns 1
 * or 2, and -1 when the dialog gives no result. The list stays across calls until ClearChoices
 * empties it.
 */
using Dorroza.Shell.Services.InputDialog;
using Dorroza.Shell.Views.Components;
using MudBlazor;
using System.Collections.Generic;


namespace Dorroza.Shell.Scripting
{
    public class ScriptableButtonChooser : ScriptableObject, IScriptableButtonChooser
    {
        private readonly List<string> _choices;
        private readonly IInputDialogService _inputDialogService;
        private string? _prompt;
        public ScriptableButtonChooser(IScriptHost host, IInputDialogService inputDialogService) : base(host)
        {
            _choices = new List<string>();
            _inputDialogService = inputDialogService;
        }

        public void AddChoice(string choice)
        {
            ExceptionProtect(() => _choices.Add(choice));
        }
        public void ClearChoices()
        {
            ExceptionProtect(() => _choices.Clear());
        }
        public int GetChoice()
        {
            int value = -1;
            ExceptionProtect(() =>
            {
                var id = 1;
                var _buttonChoices = new List<ButtonChoice>();
                foreach (var choice in _choices)
                {
                    _buttonChoices.Add(new ButtonChoice { Label=choice, Tag = id++ });
                }
                
                var result = _inputDialogService.OpenButtonPromptAsync(_prompt, _buttonChoices);
                // Blocks the script's thread on the dialog task. This works because
                // ExecuteScriptAsync runs scripts off the UI thread.
                Task.Run(() => { if (result.Result != null) {  value = (int)result.Result; } }).Wait();
            });
            return value;
        }

        public void SetPrompt(string prompt)
        {
            // A blank or whitespace prompt is ignored and the earlier prompt is kept. The prompt
            // starts out null.
            ExceptionProtect(() => { if (!string.IsNullOrWhiteSpace(prompt)) { _prompt = prompt; } });
        }
    }
}
