namespace Dorroza.Shell {
    partial class Resources {
        /// <summary>
        /// The ScannerService strings. Declared from their callers: the strings they use.
        /// </summary>
        internal class ScannerService {

            private static global::System.Resources.ResourceManager resourceMan;

            private static global::System.Globalization.CultureInfo resourceCulture;

            internal static global::System.Resources.ResourceManager ResourceManager {
                get {
                    if (object.ReferenceEquals(resourceMan, null)) {
                        resourceMan = new global::System.Resources.ResourceManager("Dorroza.Shell.Resources.ScannerService", typeof(ScannerService).Assembly);
                    }
                    return resourceMan;
                }
            }

            internal static string ErrorInitializingScanner {
                get {
                    return ResourceManager.GetString("ErrorInitializingScanner", resourceCulture);
                }
            }

            internal static string UnableToFindPluginForScanner {
                get {
                    return ResourceManager.GetString("UnableToFindPluginForScanner", resourceCulture);
                }
            }
        }
    }
}
