/*
 * Carries the screen a ScreenChanged event refers to.
 */
using Dorroza.Shell.Models.ScreenViews;
using System;

namespace Dorroza.Shell.Services.UI
{
    public class ScreenChangedEventArgs : EventArgs
    {
        private readonly ScreenView _screen;
        public ScreenView Screen { get { return _screen; } }

        public ScreenChangedEventArgs(ScreenView screen)
        {
            _screen = screen;
        }
    }
}
