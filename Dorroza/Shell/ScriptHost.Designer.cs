namespace Dorroza.Shell {
    partial class Resources {
        /// <summary>
        /// The ScriptHost strings. Declared from their callers: the strings they use.
        /// </summary>
        internal class ScriptHost {

            private static global::System.Resources.ResourceManager resourceMan;

            private static global::System.Globalization.CultureInfo resourceCulture;

            internal static global::System.Resources.ResourceManager ResourceManager {
                get {
                    if (object.ReferenceEquals(resourceMan, null)) {
                        resourceMan = new global::System.Resources.ResourceManager("Dorroza.Shell.Resources.ScriptHost", typeof(ScriptHost).Assembly);
                    }
                    return resourceMan;
                }
            }

            internal static string ErrorExecutingScript {
                get {
                    return ResourceManager.GetString("ErrorExecutingScript", resourceCulture);
                }
            }

            internal static string ErrorLoadingScript {
                get {
                    return ResourceManager.GetString("ErrorLoadingScript", resourceCulture);
                }
            }
        }
    }
}
