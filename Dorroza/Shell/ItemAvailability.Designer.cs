namespace Dorroza.Shell {
    partial class Resources {
        /// <summary>
        /// The item availability dialog's strings. Declared from their callers: the strings they use.
        /// </summary>
        internal class ItemAvailability {

            private static global::System.Resources.ResourceManager resourceMan;

            private static global::System.Globalization.CultureInfo resourceCulture;

            internal static global::System.Resources.ResourceManager ResourceManager {
                get {
                    if (object.ReferenceEquals(resourceMan, null)) {
                        resourceMan = new global::System.Resources.ResourceManager("Dorroza.Shell.Resources.ItemAvailability", typeof(ItemAvailability).Assembly);
                    }
                    return resourceMan;
                }
            }

            internal static string AllItems {
                get {
                    return ResourceManager.GetString("AllItems", resourceCulture);
                }
            }

            internal static string ClearSearchFilter {
                get {
                    return ResourceManager.GetString("ClearSearchFilter", resourceCulture);
                }
            }

            internal static string ErrorLoading {
                get {
                    return ResourceManager.GetString("ErrorLoading", resourceCulture);
                }
            }

            internal static string FrequentlyUsed {
                get {
                    return ResourceManager.GetString("FrequentlyUsed", resourceCulture);
                }
            }

            internal static string ItemAvailabilityTitle {
                get {
                    return ResourceManager.GetString("ItemAvailabilityTitle", resourceCulture);
                }
            }

            internal static string Limited {
                get {
                    return ResourceManager.GetString("Limited", resourceCulture);
                }
            }

            internal static string LimitedItems {
                get {
                    return ResourceManager.GetString("LimitedItems", resourceCulture);
                }
            }

            internal static string NoItemsFound {
                get {
                    return ResourceManager.GetString("NoItemsFound", resourceCulture);
                }
            }

            internal static string QuantityAvailable {
                get {
                    return ResourceManager.GetString("QuantityAvailable", resourceCulture);
                }
            }

            internal static string QuantityRemaining {
                get {
                    return ResourceManager.GetString("QuantityRemaining", resourceCulture);
                }
            }

            internal static string Unavailable {
                get {
                    return ResourceManager.GetString("Unavailable", resourceCulture);
                }
            }

            internal static string UnavailableItems {
                get {
                    return ResourceManager.GetString("UnavailableItems", resourceCulture);
                }
            }

            internal static string Unlimited {
                get {
                    return ResourceManager.GetString("Unlimited", resourceCulture);
                }
            }
        }
    }
}
