namespace Dorroza.Shell {
    partial class Resources {
        /// <summary>
        /// The lookup order dialog's strings. Declared from their callers: the strings they use.
        /// </summary>
        internal class LookupOrder {

            private static global::System.Resources.ResourceManager resourceMan;

            private static global::System.Globalization.CultureInfo resourceCulture;

            internal static global::System.Resources.ResourceManager ResourceManager {
                get {
                    if (object.ReferenceEquals(resourceMan, null)) {
                        resourceMan = new global::System.Resources.ResourceManager("Dorroza.Shell.Resources.LookupOrder", typeof(LookupOrder).Assembly);
                    }
                    return resourceMan;
                }
            }

            internal static string LookupOrderTitle {
                get {
                    return ResourceManager.GetString("LookupOrderTitle", resourceCulture);
                }
            }
        }
    }
}
