namespace Dorroza.Shell {
    partial class Resources {
        /// <summary>
        /// The modify dialog's strings. Declared from their callers: the strings they use.
        /// </summary>
        internal class Modify {

            private static global::System.Resources.ResourceManager resourceMan;

            private static global::System.Globalization.CultureInfo resourceCulture;

            internal static global::System.Resources.ResourceManager ResourceManager {
                get {
                    if (object.ReferenceEquals(resourceMan, null)) {
                        resourceMan = new global::System.Resources.ResourceManager("Dorroza.Shell.Resources.Modify", typeof(Modify).Assembly);
                    }
                    return resourceMan;
                }
            }

            internal static string ClearAll {
                get {
                    return ResourceManager.GetString("ClearAll", resourceCulture);
                }
            }

            internal static string EnterQuantity {
                get {
                    return ResourceManager.GetString("EnterQuantity", resourceCulture);
                }
            }

            internal static string ErrorLoading {
                get {
                    return ResourceManager.GetString("ErrorLoading", resourceCulture);
                }
            }

            internal static string Loading {
                get {
                    return ResourceManager.GetString("Loading", resourceCulture);
                }
            }

            internal static string NoModifiersSelected {
                get {
                    return ResourceManager.GetString("NoModifiersSelected", resourceCulture);
                }
            }

            internal static string RequiredToSelect {
                get {
                    return ResourceManager.GetString("RequiredToSelect", resourceCulture);
                }
            }

            internal static string SelectUpTo {
                get {
                    return ResourceManager.GetString("SelectUpTo", resourceCulture);
                }
            }
        }
    }
}
