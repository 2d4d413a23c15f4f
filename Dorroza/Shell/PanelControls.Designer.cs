namespace Dorroza.Shell {
    partial class Resources {
        /// <summary>
        /// The panel controls's strings. Declared from their callers: the strings they use.
        /// </summary>
        internal class PanelControls {

            private static global::System.Resources.ResourceManager resourceMan;

            private static global::System.Globalization.CultureInfo resourceCulture;

            internal static global::System.Resources.ResourceManager ResourceManager {
                get {
                    if (object.ReferenceEquals(resourceMan, null)) {
                        resourceMan = new global::System.Resources.ResourceManager("Dorroza.Shell.Resources.PanelControls", typeof(PanelControls).Assembly);
                    }
                    return resourceMan;
                }
            }

            internal static string NoOrders {
                get {
                    return ResourceManager.GetString("NoOrders", resourceCulture);
                }
            }

            internal static string PartyQueueNotFound {
                get {
                    return ResourceManager.GetString("PartyQueueNotFound", resourceCulture);
                }
            }

            internal static string ProductionQueueNotFound {
                get {
                    return ResourceManager.GetString("ProductionQueueNotFound", resourceCulture);
                }
            }
        }
    }
}
