/*
 * Four MudBlazor dialog option presets. All of them block backdrop clicks and Escape, hide the
 * close button, and cap the width at Large without full width. They differ only in whether the
 * header shows and whether the backdrop uses the blur-background class. Each getter builds a new
 * instance, so a caller can change the returned options without affecting any other dialog.
 */
using MudBlazor;

namespace Dorroza.Shell.Constants;

internal static class DialogConstants
{
    public static DialogOptions Options
    {
        get
        {
            return new()
            {
                BackdropClick = false,
                CloseButton = false,
                CloseOnEscapeKey = false,
                FullWidth = false,
                MaxWidth = MaxWidth.Large,
                NoHeader = true
            };
        }
    }

    /// <summary>
    /// Same as Options, with the blur-background class added to the backdrop.
    /// </summary>
    public static DialogOptions OptionsBlurred
    {
        get
        {
            return new()
            {
                BackdropClick = false,
                BackgroundClass = "blur-background",
                CloseButton = false,
                CloseOnEscapeKey = false,
                FullWidth = false,
                MaxWidth = MaxWidth.Large,
                NoHeader = true
            };
        }
    }

    /// <summary>
    /// Same as Options, but with the header shown so the dialog title appears.
    /// </summary>
    public static DialogOptions OptionsWithTitle
    {
        get
        {
            return new()
            {
                BackdropClick = false,
                CloseButton = false,
                CloseOnEscapeKey = false,
                FullWidth = false,
                MaxWidth = MaxWidth.Large,
                NoHeader = false
            };
        }
    }

    /// <summary>
    /// Combines a visible header with the blurred backdrop.
    /// </summary>
    public static DialogOptions OptionsWithTitleBlurred
    {
        get
        {
            return new()
            {
                BackdropClick = false,
                BackgroundClass = "blur-background",
                CloseButton = false,
                CloseOnEscapeKey = false,
                FullWidth = false,
                MaxWidth = MaxWidth.Large,
                NoHeader = false
            };
        }
    }
}
