namespace Dorroza.Shell {
    partial class Resources {
        /// <summary>
        /// The split order dialog's strings. Declared from their callers: the strings they use.
        /// </summary>
        internal class SplitOrder {

            private static global::System.Resources.ResourceManager resourceMan;

            private static global::System.Globalization.CultureInfo resourceCulture;

            internal static global::System.Resources.ResourceManager ResourceManager {
                get {
                    if (object.ReferenceEquals(resourceMan, null)) {
                        resourceMan = new global::System.Resources.ResourceManager("Dorroza.Shell.Resources.SplitOrder", typeof(SplitOrder).Assembly);
                    }
                    return resourceMan;
                }
            }

            internal static string AddOrder {
                get {
                    return ResourceManager.GetString("AddOrder", resourceCulture);
                }
            }

            internal static string ClearSelections {
                get {
                    return ResourceManager.GetString("ClearSelections", resourceCulture);
                }
            }

            internal static string CombineItems {
                get {
                    return ResourceManager.GetString("CombineItems", resourceCulture);
                }
            }

            internal static string MoveToHere {
                get {
                    return ResourceManager.GetString("MoveToHere", resourceCulture);
                }
            }

            internal static string Seat {
                get {
                    return ResourceManager.GetString("Seat", resourceCulture);
                }
            }

            internal static string SplitBySeat {
                get {
                    return ResourceManager.GetString("SplitBySeat", resourceCulture);
                }
            }

            internal static string SplitItems {
                get {
                    return ResourceManager.GetString("SplitItems", resourceCulture);
                }
            }
        }
    }
}
