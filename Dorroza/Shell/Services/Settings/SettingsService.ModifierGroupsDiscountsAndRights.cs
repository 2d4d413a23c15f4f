/*
 * Fills the settings service's in-memory collections with fixed menu configuration: thirteen
 * modifier groups, one discount and two rights entries. Each of the three private methods only
 * adds objects to its own collection field (_modifierGroups, _discounts, _rights) on this partial
 * SettingsService, and none reads another's data, so their relative call order does not matter
 * here. Groups point to items and modifier codes by Guid alone, either through
 * TemporarySettingsIds constants or parsed literals, and nothing in this code checks that those
 * ids resolve or that a group or entry was not already added.
 */
using System;
using System.Collections.Generic;
using Dorroza.Shell.TemporarySettings;

namespace Dorroza.Shell.Services.Settings
{
    public partial class SettingsService : ISettingsService
    {
        /// <summary>
        /// Adds thirteen ModifierGroup objects one after another; calling it a second time adds
        /// every group again with the same Ids, since no existing entry is looked up first.
        /// </summary>
        private void AddModifierGroups()
        {
            // This group sets no Prompt, Min, Max or QuantityAllowed, so those keep whatever
            // defaults ModifierGroup gives them; its Id and contents come from
            // TemporarySettingsIds constants rather than parsed literals.
            _modifierGroups.Add(new ModifierGroup()
            {
                Id = TemporarySettingsIds.AllModifierGroup,
                Name = "All Modifiers",
                ModifierCodeIds = new List<Guid>()
                {
                    TemporarySettingsIds.ModifierCodeAdd,
                    TemporarySettingsIds.ModifierCodeExtra,
                    TemporarySettingsIds.ModifierCodeLight,
                    TemporarySettingsIds.ModifierCodeOnSide
                },
                Items = new List<ModifierGroupItem>()
                {
                    new ModifierGroupItem()
                    {
                        // TomatosItem also appears later in the Condiments group, so one item id
                        // can belong to several groups.
                        ItemId = TemporarySettingsIds.TomatosItem,
                    },
                    new ModifierGroupItem()
                    {
                        ItemId = TemporarySettingsIds.OnionsItem,
                    }
                }
            });
            // Min and Max are both 1 here, the same pairing used by Fries Size; QuantityAllowed is
            // set explicitly to false, and no ModifierCodeIds are given.
            _modifierGroups.Add(new ModifierGroup()
            {
                Id = Guid.Parse("6cb4e6cc-166c-11ed-861d-0242ac120002"),
                Name = "Cook Temp",
                Prompt = "How would you like it cooked?",
                Min = 1,
                Max = 1,
                QuantityAllowed = false,
                Items = new List<ModifierGroupItem>()
                {
                    new ModifierGroupItem()
                    {
                        // Each Guid.Parse call runs on a literal that is well formed, so none of
                        // them throws FormatException; a typo in any literal would make the whole
                        // method fail at that point.
                        ItemId = Guid.Parse("68ca2e06-166b-11ed-861d-0242ac120002"),
                    },
                    new ModifierGroupItem()
                    {
                        ItemId = Guid.Parse("68ca2fe6-166b-11ed-861d-0242ac120002"),
                    },
                    new ModifierGroupItem()
                    {
                        ItemId = Guid.Parse("68ca30e0-166b-11ed-861d-0242ac120002"),
                    },
                    new ModifierGroupItem()
                    {
                        ItemId = Guid.Parse("68ca31bc-166b-11ed-861d-0242ac120002"),
                    },
                    new ModifierGroupItem()
                    {
                        ItemId = Guid.Parse("68ca3900-166b-11ed-861d-0242ac120002"),
                    },
                    new ModifierGroupItem()
                    {
                        ItemId = Guid.Parse("68ca3a2c-166b-11ed-861d-0242ac120002"),
                    }
                }
            });
            // Premium Mods uses the same four modifier codes as All Modifiers but sets
            // QuantityAllowed to true and leaves Min and Max unset.
            _modifierGroups.Add(new ModifierGroup()
            {
                Id = Guid.Parse("6cb4e87a-166c-11ed-861d-0242ac120002"),
                Name = "Premium Mods",
                Prompt = "Common added toppings?",
                QuantityAllowed = true,
                ModifierCodeIds = new List<Guid>()
                {
                    TemporarySettingsIds.ModifierCodeAdd,
                    TemporarySettingsIds.ModifierCodeExtra,
                    TemporarySettingsIds.ModifierCodeLight,
                    TemporarySettingsIds.ModifierCodeOnSide
                },
                Items = new List<ModifierGroupItem>()
                {
                    new ModifierGroupItem()
                    {
                        // Only two items are listed in this group.
                        ItemId = Guid.Parse("6cb4e302-166c-11ed-861d-0242ac120002"),
                    },
                    new ModifierGroupItem()
                    {
                        ItemId = Guid.Parse("6cb4e596-166c-11ed-861d-0242ac120002"),
                    }
                }
            });
            // This is the only group whose modifier codes include ModifierCodeNo, which replaces
            // the ModifierCodeAdd used by the other code-bearing groups.
            _modifierGroups.Add(new ModifierGroup()
            {
                Id = Guid.Parse("6cb4e988-166c-11ed-861d-0242ac120002"),
                Name = "Burger Ingredients",
                Prompt = "Modify ingredients",
                QuantityAllowed = false,
                ModifierCodeIds = new List<Guid>()
                {
                    TemporarySettingsIds.ModifierCodeNo,
                    TemporarySettingsIds.ModifierCodeExtra,
                    TemporarySettingsIds.ModifierCodeLight,
                    TemporarySettingsIds.ModifierCodeOnSide
                },
                Items = new List<ModifierGroupItem>()
                {
                    new ModifierGroupItem()
                    {
                        // The id 75adb2be-0dc4-11ed-861d-0242ac120002 is shared by this group,
                        // Cheese Options and Condiments, so code that reads these groups sees the
                        // same item under three groups.
                        ItemId = Guid.Parse("75adb2be-0dc4-11ed-861d-0242ac120002"),
                    },
                    new ModifierGroupItem()
                    {
                        ItemId = Guid.Parse("153b4d18-166d-11ed-861d-0242ac120002"),
                    },
                    new ModifierGroupItem()
                    {
                        ItemId = Guid.Parse("153b51a0-166d-11ed-861d-0242ac120002"),
                    },
                    new ModifierGroupItem()
                    {
                        ItemId = Guid.Parse("153b52c2-166d-11ed-861d-0242ac120002"),
                    }
                }
            });
            // Cheese Options is the only group that sets Free, here 2 alongside Max 4; it has no
            // Prompt, and Min is left unset.
            _modifierGroups.Add(new ModifierGroup()
            {
                Id = Guid.Parse("0de35016-1676-11ed-861d-0242ac120002"),
                Name = "Cheese Options",
                Max = 4,
                Free = 2,
                QuantityAllowed = true,
                ModifierCodeIds = new List<Guid>()
                {
                    TemporarySettingsIds.ModifierCodeAdd,
                    TemporarySettingsIds.ModifierCodeExtra,
                    TemporarySettingsIds.ModifierCodeLight,
                    TemporarySettingsIds.ModifierCodeOnSide
                },
                Items = new List<ModifierGroupItem>()
                {
                    new ModifierGroupItem()
                    {
                        // Same item id as the first entry of Burger Ingredients and Condiments.
                        ItemId = Guid.Parse("75adb2be-0dc4-11ed-861d-0242ac120002"),
                    },
                    new ModifierGroupItem()
                    {
                        ItemId = Guid.Parse("175c86d8-166e-11ed-861d-0242ac120002"),
                    },
                    new ModifierGroupItem()
                    {
                        ItemId = Guid.Parse("175c89bc-166e-11ed-861d-0242ac120002"),
                    },
                    new ModifierGroupItem()
                    {
                        ItemId = Guid.Parse("175c8aac-166e-11ed-861d-0242ac120002"),
                    }
                }
            });
            // Bun Substitutions sets Max to 1 but not Min, unlike Cook Temp and Fries Size, which
            // set both.
            _modifierGroups.Add(new ModifierGroup()
            {
                Id = Guid.Parse("0de35336-1676-11ed-861d-0242ac120002"),
                Name = "Bun Substitutions",
                Prompt = "Bun substitution?",
                Max = 1,
                QuantityAllowed = false,
                Items = new List<ModifierGroupItem>()
                {
                    new ModifierGroupItem()
                    {
                        // Three item ids follow, all parsed from literals.
                        ItemId = Guid.Parse("0de354d0-1676-11ed-861d-0242ac120002"),
                    },
                    new ModifierGroupItem()
                    {
                        ItemId = Guid.Parse("0de35660-1676-11ed-861d-0242ac120002"),
                    },
                    new ModifierGroupItem()
                    {
                        ItemId = Guid.Parse("0de35ad4-1676-11ed-861d-0242ac120002"),
                    }
                }
            });
            // Condiments holds the largest item list of the thirteen groups, twelve entries,
            // mixing parsed literals with the TemporarySettingsIds.TomatosItem constant.
            _modifierGroups.Add(new ModifierGroup()
            {
                Id = Guid.Parse("0de35c46-1676-11ed-861d-0242ac120002"),
                Name = "Condiments",
                Prompt = "Additional toppings & condiments",
                QuantityAllowed = true,
                ModifierCodeIds = new List<Guid>()
                {
                    TemporarySettingsIds.ModifierCodeAdd,
                    TemporarySettingsIds.ModifierCodeExtra,
                    TemporarySettingsIds.ModifierCodeLight,
                    TemporarySettingsIds.ModifierCodeOnSide
                },
                Items = new List<ModifierGroupItem>()
                {
                    new ModifierGroupItem()
                    {
                        // Shared id again, the third group to include it.
                        ItemId = Guid.Parse("75adb2be-0dc4-11ed-861d-0242ac120002"),
                    },
                    new ModifierGroupItem()
                    {
                        ItemId = Guid.Parse("ba6ce504-1676-11ed-861d-0242ac120002"),
                    },
                    new ModifierGroupItem()
                    {
                        ItemId = Guid.Parse("ba6ce70c-1676-11ed-861d-0242ac120002"),
                    },
                    new ModifierGroupItem()
                    {
                        ItemId = Guid.Parse("ba6ce7fc-1676-11ed-861d-0242ac120002"),
                    },
                    new ModifierGroupItem()
                    {
                        ItemId = Guid.Parse("ba6ce8d8-1676-11ed-861d-0242ac120002"),
                    },
                    new ModifierGroupItem()
                    {
                        ItemId = TemporarySettingsIds.TomatosItem,
                    },
                    new ModifierGroupItem()
                    {
                        ItemId = Guid.Parse("ba6cee14-1676-11ed-861d-0242ac120002"),
                    },
                    new ModifierGroupItem()
                    {
                        ItemId = Guid.Parse("ba6ceef0-1676-11ed-861d-0242ac120002"),
                    },
                    new ModifierGroupItem()
                    {
                        ItemId = Guid.Parse("ba6cefc2-1676-11ed-861d-0242ac120002"),
                    },
                    new ModifierGroupItem()
                    {
                        ItemId = Guid.Parse("ba6cf094-1676-11ed-861d-0242ac120002"),
                    },
                    new ModifierGroupItem()
                    {
                        ItemId = Guid.Parse("ba6cf166-1676-11ed-861d-0242ac120002"),
                    },
                    new ModifierGroupItem()
                    {
                        ItemId = Guid.Parse("ba6cf242-1676-11ed-861d-0242ac120002"),
                    }
                }
            });
            // Side, like Drink, sets Max 1 with Min unset and QuantityAllowed false.
            _modifierGroups.Add(new ModifierGroup()
            {
                Id = Guid.Parse("9a6d691c-1677-11ed-861d-0242ac120002"),
                Name = "Side",
                Prompt = "Add a side?",
                Max = 1,
                QuantityAllowed = false,
                Items = new List<ModifierGroupItem>()
                {
                    new ModifierGroupItem()
                    {
                        // Four item ids, each parsed from a literal.
                        ItemId = Guid.Parse("ba6cf30a-1676-11ed-861d-0242ac120002"),
                    },
                    new ModifierGroupItem()
                    {
                        ItemId = Guid.Parse("ba6cf486-1676-11ed-861d-0242ac120002"),
                    },
                    new ModifierGroupItem()
                    {
                        ItemId = Guid.Parse("ba6cf80a-1676-11ed-861d-0242ac120002"),
                    },
                    new ModifierGroupItem()
                    {
                        ItemId = Guid.Parse("ba6cf8dc-1676-11ed-861d-0242ac120002"),
                    }
                }
            });
            // Min 1 and Max 1 here match the Cook Temp group's settings.
            _modifierGroups.Add(new ModifierGroup()
            {
                Id = Guid.Parse("9a6d6ade-1677-11ed-861d-0242ac120002"),
                Name = "Fries Size",
                Prompt = "Choose size of Fries",
                Min = 1,
                Max = 1,
                QuantityAllowed = false,
                Items = new List<ModifierGroupItem>()
                {
                    new ModifierGroupItem()
                    {
                        // Three item ids for this group.
                        ItemId = Guid.Parse("ba6cf9ae-1676-11ed-861d-0242ac120002"),
                    },
                    new ModifierGroupItem()
                    {
                        ItemId = Guid.Parse("ba6cfa80-1676-11ed-861d-0242ac120002"),
                    },
                    new ModifierGroupItem()
                    {
                        ItemId = Guid.Parse("ba6cfb52-1676-11ed-861d-0242ac120002"),
                    }
                }
            });
            // Fries Cooking sets Min to 0 explicitly, as Fountain Soda does, instead of leaving it
            // unset.
            _modifierGroups.Add(new ModifierGroup()
            {
                Id = Guid.Parse("9a6d6bd8-1677-11ed-861d-0242ac120002"),
                Name = "Fries Cooking",
                Prompt = "Special Fries cooking instructions",
                Min = 0,
                Max = 1,
                QuantityAllowed = false,
                Items = new List<ModifierGroupItem>()
                {
                    new ModifierGroupItem()
                    {
                        // Two item ids for this group.
                        ItemId = Guid.Parse("ba6cfc24-1676-11ed-861d-0242ac120002"),
                    },
                    new ModifierGroupItem()
                    {
                        ItemId = Guid.Parse("ba6cfd00-1676-11ed-861d-0242ac120002"),
                    }
                }
            });
            // Drink has no ModifierCodeIds, and Max is 1 with Min left unset.
            _modifierGroups.Add(new ModifierGroup()
            {
                Id = Guid.Parse("9a6d6cb4-1677-11ed-861d-0242ac120002"),
                Name = "Drink",
                Prompt = "Add a drink?",
                Max = 1,
                QuantityAllowed = false,
                Items = new List<ModifierGroupItem>()
                {
                    new ModifierGroupItem()
                    {
                        // Three item ids for this group.
                        ItemId = Guid.Parse("9a6d6e58-1677-11ed-861d-0242ac120002"),
                    },
                    new ModifierGroupItem()
                    {
                        ItemId = Guid.Parse("9a6d6f3e-1677-11ed-861d-0242ac120002"),
                    },
                    new ModifierGroupItem()
                    {
                        ItemId = Guid.Parse("9a6d701a-1677-11ed-861d-0242ac120002"),
                    }
                }
            });
            // Min 0 and Max 1 are both set explicitly, matching Fries Cooking.
            _modifierGroups.Add(new ModifierGroup()
            {
                Id = Guid.Parse("9a6d76be-1677-11ed-861d-0242ac120002"),
                Name = "Fountain Soda",
                Prompt = "Choose fountain soda",
                Min = 0,
                Max = 1,
                QuantityAllowed = false,
                Items = new List<ModifierGroupItem>()
                {
                    new ModifierGroupItem()
                    {
                        // These ids differ from the Drink group's ids; no item id is repeated
                        // between these two groups.
                        ItemId = Guid.Parse("9a6d70ec-1677-11ed-861d-0242ac120002"),
                    },
                    new ModifierGroupItem()
                    {
                        ItemId = Guid.Parse("9a6d71d2-1677-11ed-861d-0242ac120002"),
                    },
                    new ModifierGroupItem()
                    {
                        ItemId = Guid.Parse("9a6d7376-1677-11ed-861d-0242ac120002"),
                    }
                }
            });
            // Shake Flavor is the only group with Max 2 together with Min 1; QuantityAllowed is
            // false.
            _modifierGroups.Add(new ModifierGroup()
            {
                Id = Guid.Parse("9a6d7790-1677-11ed-861d-0242ac120002"),
                Name = "Shake Flavor",
                Prompt = "Choose shake flavor",
                Min = 1,
                Max = 2,
                QuantityAllowed = false,
                Items = new List<ModifierGroupItem>()
                {
                    new ModifierGroupItem()
                    {
                        // Last group added; three item ids close the method.
                        ItemId = Guid.Parse("9a6d7452-1677-11ed-861d-0242ac120002"),
                    },
                    new ModifierGroupItem()
                    {
                        ItemId = Guid.Parse("9a6d751a-1677-11ed-861d-0242ac120002"),
                    },
                    new ModifierGroupItem()
                    {
                        ItemId = Guid.Parse("9a6d75ec-1677-11ed-861d-0242ac120002"),
                    }
                }
            });
        }

        /// <summary>
        /// Adds a single Discount that sets only Id and Name; any other Discount properties keep
        /// their defaults.
        /// </summary>
        private void AddDiscounts()
        {
            // Guid.Parse accepts upper-case hex, so this upper-case literal parses to the same
            // kind of Guid value as the lower-case literals above.
            var item = new Discount()
            {
                Id = Guid.Parse("BB1CC8CE-2261-4C65-B98E-A4079F701C8C"),
                Name = "Discount 1",
            };

            // One Add per call, with no check against an existing discount that has the same Id.
            _discounts.Add(item);
        }
        
        /// <summary>
        /// Adds two Rights entries that each set only Id and Name; the method does not link them to
        /// each other.
        /// </summary>
        private void AddRights()
        {
            // Upper-case Guid literal, parsed the same way as the lower-case ones, since
            // Guid.Parse ignores hex case.
            _rights.Add(new Rights()
            {
                Id = Guid.Parse("ACCC5A72-4483-4F91-B7D5-291CF7AE6F63"),
                Name = "Standard Employee"
            });
            
            // Second and last rights entry; calling this method again would add both entries a
            // second time.
            _rights.Add(new Rights()
            {
                Id = Guid.Parse("E34F0F5A-2595-48F7-AD7A-7F4084BC4C3A"),
                Name = "Manager"
            });
        }
    }
}
