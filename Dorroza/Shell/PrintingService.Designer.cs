namespace Dorroza.Shell {
    partial class Resources {
        /// <summary>
        /// The PrintingService strings. Declared from their callers: the strings they use.
        /// </summary>
        internal class PrintingService {

            private static global::System.Resources.ResourceManager resourceMan;

            private static global::System.Globalization.CultureInfo resourceCulture;

            internal static global::System.Resources.ResourceManager ResourceManager {
                get {
                    if (object.ReferenceEquals(resourceMan, null)) {
                        resourceMan = new global::System.Resources.ResourceManager("Dorroza.Shell.Resources.PrintingService", typeof(PrintingService).Assembly);
                    }
                    return resourceMan;
                }
            }

            internal static string ErrorInitializingPrinter {
                get {
                    return ResourceManager.GetString("ErrorInitializingPrinter", resourceCulture);
                }
            }

            internal static string UnableToFindPluginForPrinter {
                get {
                    return ResourceManager.GetString("UnableToFindPluginForPrinter", resourceCulture);
                }
            }
        }
    }
}
