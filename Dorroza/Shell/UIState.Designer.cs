namespace Dorroza.Shell {
    partial class Resources {
        /// <summary>
        /// The UIState strings. Declared from their callers: the strings they use.
        /// </summary>
        internal class UIState {

            private static global::System.Resources.ResourceManager resourceMan;

            private static global::System.Globalization.CultureInfo resourceCulture;

            internal static global::System.Resources.ResourceManager ResourceManager {
                get {
                    if (object.ReferenceEquals(resourceMan, null)) {
                        resourceMan = new global::System.Resources.ResourceManager("Dorroza.Shell.Resources.UIState", typeof(UIState).Assembly);
                    }
                    return resourceMan;
                }
            }

            internal static string NoSavedPanelsToRestore {
                get {
                    return ResourceManager.GetString("NoSavedPanelsToRestore", resourceCulture);
                }
            }

            internal static string ScreenNotFound {
                get {
                    return ResourceManager.GetString("ScreenNotFound", resourceCulture);
                }
            }
        }
    }
}
