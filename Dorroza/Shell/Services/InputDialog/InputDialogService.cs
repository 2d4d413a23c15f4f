/*
 * Opens MudBlazor dialogs that collect input through touch-style components and turns each
 * dialog's outcome into a plain return value. Every method passes its inputs as named dialog
 * parameters and shows the component with no header, no close button and backdrop clicks disabled.
 * It then awaits the dialog's result, so the caller resumes only after the component closes
 * itself. On confirmation the answer is read either from the component instance or from the result
 * data. On cancellation each method has its own fallback.
 */
using Dorroza.Shell.Services.Settings;
using Dorroza.Components.Device;
using Dorroza.Shell.Views.Components;
using MudBlazor;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Dorroza.Shell.Services.InputDialog
{
    public class InputDialogService : IInputDialogService
    {
        private readonly IDialogService _dialogService;

        public InputDialogService(IDialogService dialogService)
        {
            _dialogService = dialogService;
        }

        /// <summary>
        /// On cancel the value passed in is returned unchanged, which looks the same to the caller
        /// as confirming without edits. On confirm the text is read back from the keyboard
        /// component's Value property.
        /// </summary>
        public async Task<string?> OpenKeyboardAsync(string title, string value, bool titleCase = true, bool required = false, int maxLength = 100)
        {
            var parameters = new DialogParameters();

            parameters.Add("Value", value);
            parameters.Add("Required", required);
            parameters.Add("TitleCase", titleCase);
            parameters.Add("MaxLength", maxLength);

            var dialogOptions = new DialogOptions { CloseButton = false, NoHeader = true, BackdropClick = false, FullWidth = false, MaxWidth = MaxWidth.False };
            var dialog = _dialogService.Show<KeyboardComponent>(title, parameters, dialogOptions);
            var result = await dialog.Result;

            if (!result.Canceled)
            {
                value = (dialog.Dialog as KeyboardComponent).Value;
                return value;
            }

            return value;
        }

        /// <summary>
        /// Unlike the keyboard, a cancel returns null. On confirm the string in the keypad
        /// component's Value is returned. The minimum and maximum values are only passed to the
        /// component; this method checks nothing itself.
        /// </summary>
        public async Task<string?> OpenNumericKeypadAsync(string title, string? value, NumericKeypadType type, byte maximumDigits, decimal minimumValue = 0, decimal maximumValue = decimal.MaxValue)
        {
            var parameters = new DialogParameters();

            parameters.Add("Type", type);            
            parameters.Add("Value", value);
            parameters.Add("MaximumDigits", maximumDigits);            
            parameters.Add("MaximumValue", maximumValue);
            parameters.Add("MinimumValue", minimumValue);


            var dialogOptions = new DialogOptions { CloseButton = false, NoHeader = true, BackdropClick = false, FullWidth = false, MaxWidth = MaxWidth.False };

            var dialog = _dialogService.Show<NumericKeypadComponent>(title, parameters, dialogOptions);
            var result = await dialog.Result;

            if (result.Canceled)
                return null;

            if (!result.Canceled)
            {
                value = (dialog.Dialog as NumericKeypadComponent).Value;
                return value;
            }

            return value;

        }

     
        /// <summary>
        /// Wraps each string as a choice whose label and tag are the same string, so the object
        /// returned is the chosen string itself, or null on cancel.
        /// </summary>
        public async Task<object?> OpenButtonPromptAsync(string title, List<string> promptChoices)
        {
            var choices = new List<ButtonChoice>();

            foreach (var promptChoice in promptChoices)
            {
                choices.Add(new ButtonChoice { Label = promptChoice, Tag = promptChoice });
            }

            return await OpenButtonPromptAsync(title, choices);
        }

        public async Task<object?> OpenButtonPromptAsync(string title, List<ButtonChoice> choices)
        {


            var parameters = new DialogParameters();

            parameters.Add("Choices", choices);


            var dialogOptions = new DialogOptions { CloseButton = false, NoHeader = true, BackdropClick = false, FullWidth = false, MaxWidth = MaxWidth.False };

            var dialog = _dialogService.Show<ButtonChooserComponent>(title, parameters, dialogOptions);
            var result = await dialog.Result;

            if (!result.Canceled)
            {
                // The chosen ButtonChoice comes back as the result data, and only its Tag is
                // returned.
                return ((ButtonChoice)result.Data).Tag;
            }

            return null;
        }

        /// <summary>
        /// Never returns null: a cancel gives an empty list. A confirm gives the tags of choices
        /// marked Selected in the component's Choices, skipping any whose tag is null.
        /// </summary>
        public async Task<List<object>> OpenCheckboxChooserAsync(string title, List<CheckboxChoice> choices)
        {
            var parameters = new DialogParameters();

            parameters.Add("Choices", choices);


            var dialogOptions = new DialogOptions { CloseButton = false, NoHeader = true, BackdropClick = false, FullWidth = false, MaxWidth = MaxWidth.False };

            var dialog = _dialogService.Show<CheckboxChooserComponent>(title, parameters, dialogOptions);
            var result = await dialog.Result;

            if (!result.Canceled)
            {
                return (dialog.Dialog as CheckboxChooserComponent).Choices.Where(i => i.Selected && i.Tag != null).Select(j => j.Tag).ToList();
            }

            return new List<object>();
        }

        /// <summary>
        /// Shows the panel with an empty title and returns once it closes; the dialog result is
        /// awaited but not used.
        /// </summary>
        public async Task OpenPopupPanelAsync(Guid panelId)
        {
            var parameters = new DialogParameters();

            parameters.Add("PanelId", panelId);


            var dialogOptions = new DialogOptions { CloseButton = false, NoHeader = true, BackdropClick = false, FullWidth = false, MaxWidth = MaxWidth.False };

            var dialog = _dialogService.Show<PopupPanelComponent>(string.Empty, parameters, dialogOptions);
            var result = await dialog.Result;

        }
    }
}
