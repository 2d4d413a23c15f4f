namespace Dorroza.Shell {
    partial class Resources {
        /// <summary>
        /// The CashDrawerService strings. Declared from their callers: the strings they use.
        /// </summary>
        internal class CashDrawerService {

            private static global::System.Resources.ResourceManager resourceMan;

            private static global::System.Globalization.CultureInfo resourceCulture;

            internal static global::System.Resources.ResourceManager ResourceManager {
                get {
                    if (object.ReferenceEquals(resourceMan, null)) {
                        resourceMan = new global::System.Resources.ResourceManager("Dorroza.Shell.Resources.CashDrawerService", typeof(CashDrawerService).Assembly);
                    }
                    return resourceMan;
                }
            }

            internal static string ErrorInitializingCashDrawer {
                get {
                    return ResourceManager.GetString("ErrorInitializingCashDrawer", resourceCulture);
                }
            }

            internal static string UnableToFindPluginForCashDrawer {
                get {
                    return ResourceManager.GetString("UnableToFindPluginForCashDrawer", resourceCulture);
                }
            }
        }
    }
}
