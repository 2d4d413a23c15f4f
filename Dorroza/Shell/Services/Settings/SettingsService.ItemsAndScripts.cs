/*
 * Seeds the in-memory lists of SettingsService with a fixed sample setup: menu items and their
 * course links, an item group, jobs, a cash drawer, a printer plugin and printer, modifier codes,
 * two print scripts, and one surcharge. Each Add method appends to its own list field. Records
 * point at each other by Guid, for example an ingredient's ItemId or a printer's PrinterPluginId,
 * so an Id and the record that refers to it must be edited together. AddItems needs the courses
 * from GetCourses to be loaded already, and AddHardwarePlugins needs GetDevice to find the host
 * device, so both must run after those lists are filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorroza.Settings;
using Dorroza.Shell.TemporarySettings;
using Microsoft.Extensions.Configuration;

namespace Dorroza.Shell.Services.Settings
{
    public partial class SettingsService : ISettingsService
    {
        /// <summary>
        /// Builds the menu items. Most Ids are fixed Guids so other records can refer to them, and
        /// a few come from TemporarySettingsIds. Each item that sets CourseId takes it from the
        /// course list, looked up by course name. Items that set no CourseId, Active,
        /// ModifierWeight or ModifierGroups keep whatever defaults Item gives those properties.
        /// </summary>
        private void AddItems()
        {
            // Each lookup takes the first course with that exact, case-sensitive name. If no
            // course has that name, FirstOrDefault returns null and reading .Id throws, so all
            // four course names must already exist before AddItems runs. GetCourses is called once
            // per lookup.
            var appetizersId = GetCourses().FirstOrDefault(i => i.Name == "Appetizers").Id;
            var dessertsId = GetCourses().FirstOrDefault(i => i.Name == "Desserts").Id;
            var drinksId = GetCourses().FirstOrDefault(i => i.Name == "Drinks").Id;
            var entreesId = GetCourses().FirstOrDefault(i => i.Name == "Entrees").Id;
            // The hamburger is built first and added to the list later. Its four ingredients refer
            // by ItemId to the Cheddar Cheese, Pickles, Ketchup and Mustard items added below.
            // Because the link is only a Guid, the order in which they are added does not matter,
            // but those Ids must stay the same in both places. It lists nine modifier groups, the
            // last of which is TemporarySettingsIds.AllModifierGroup, and it is the only item
            // placed in the entrees course.
            var hamburger = new Item() { Id = TemporarySettingsIds.HamburgerItem, Name = "Hamburger", Ingredients = new List<Ingredient>
            {
                new Ingredient
                {
                    // All four ingredients set AutomaticallyAdd to false. Position sets their
                    // order, running 1 to 4, and each Id comes from its own GetNextId call. Only
                    // the fourth ingredient, which points at the Mustard item with the 153b52c2
                    // Id, has IsIncluded set to false.
                    AutomaticallyAdd = false,
                    Id = GetNextId(),
                    IsIncluded = true,
                    ItemId = Guid.Parse("75adb2be-0dc4-11ed-861d-0242ac120002"),
                    Position = 1
                },
                new Ingredient
                {
                    AutomaticallyAdd = false,
                    Id = GetNextId(),
                    IsIncluded = true,
                    ItemId = Guid.Parse("153b4d18-166d-11ed-861d-0242ac120002"),
                    Position = 2
                },
                new Ingredient
                {
                    AutomaticallyAdd = false,
                    Id = GetNextId(),
                    IsIncluded = true,
                    ItemId = Guid.Parse("153b51a0-166d-11ed-861d-0242ac120002"),
                    Position = 3
                },
                new Ingredient
                {
                    AutomaticallyAdd = false,
                    Id = GetNextId(),
                    IsIncluded = false,
                    ItemId = Guid.Parse("153b52c2-166d-11ed-861d-0242ac120002"),
                    Position = 4
                }
            },
                ModifierGroups = new List<ItemModifierGroup>()
                {
                    new ItemModifierGroup() { ModifierGroupId = Guid.Parse("6cb4e988-166c-11ed-861d-0242ac120002") },
                    new ItemModifierGroup() { ModifierGroupId = Guid.Parse("6cb4e6cc-166c-11ed-861d-0242ac120002") },
                    new ItemModifierGroup() { ModifierGroupId = Guid.Parse("6cb4e87a-166c-11ed-861d-0242ac120002") },
                    new ItemModifierGroup() { ModifierGroupId = Guid.Parse("0de35016-1676-11ed-861d-0242ac120002") },
                    new ItemModifierGroup() { ModifierGroupId = Guid.Parse("0de35336-1676-11ed-861d-0242ac120002") },
                    new ItemModifierGroup() { ModifierGroupId = Guid.Parse("9a6d691c-1677-11ed-861d-0242ac120002") },
                    new ItemModifierGroup() { ModifierGroupId = Guid.Parse("9a6d6cb4-1677-11ed-861d-0242ac120002") },
                    new ItemModifierGroup() { ModifierGroupId = Guid.Parse("0de35c46-1676-11ed-861d-0242ac120002") },
                    new ItemModifierGroup() { ModifierGroupId = TemporarySettingsIds.AllModifierGroup}
                },
                Price = 1.99m,
                CourseId = entreesId
        };

        // Add the items.
        
            _items.Add(new Item() { Id = TemporarySettingsIds.TomatosItem, Name = "Tomatoes", Price = 0.00m });
            _items.Add(new Item() { Id = TemporarySettingsIds.OnionsItem, Name = "Onions", Price = 0.00m });

            // The hamburger goes into the list here, after Tomatoes and Onions, so list position
            // does not follow the order in which the items were built.
            _items.Add(hamburger);

            // The doneness items from Raw to Well Done carry no price and no course.
            _items.Add(new Item() { Id = Guid.Parse("68ca2e06-166b-11ed-861d-0242ac120002"), Name = "Raw", Price = 0.00m });
            _items.Add(new Item() { Id = Guid.Parse("68ca2fe6-166b-11ed-861d-0242ac120002"), Name = "Rare", Price = 0.00m });
            _items.Add(new Item() { Id = Guid.Parse("68ca30e0-166b-11ed-861d-0242ac120002"), Name = "Medium Rare", Price = 0.00m });
            // Medium is the only item seeded with Active = false, so it can be used to test how
            // inactive items are handled.
            _items.Add(new Item() { Id = Guid.Parse("68ca31bc-166b-11ed-861d-0242ac120002"), Name = "Medium", Price = 0.00m, Active = false });
            _items.Add(new Item() { Id = Guid.Parse("68ca3900-166b-11ed-861d-0242ac120002"), Name = "Medium Well", Price = 0.00m });
            _items.Add(new Item() { Id = Guid.Parse("68ca3a2c-166b-11ed-861d-0242ac120002"), Name = "Well Done", Price = 0.00m });
            _items.Add(new Item() { Id = Guid.Parse("6cb4e302-166c-11ed-861d-0242ac120002"), Name = "Avocado", Price = 1.00m });
            _items.Add(new Item() { Id = Guid.Parse("6cb4e596-166c-11ed-861d-0242ac120002"), Name = "Bacon", Price = 1.00m });
            // Cheddar Cheese, Pickles, Ketchup and Mustard carry the exact Ids used by the
            // hamburger's ingredients. Changing one of these Ids without changing the matching
            // ingredient would leave that ingredient pointing at nothing.
            _items.Add(new Item() { Id = Guid.Parse("75adb2be-0dc4-11ed-861d-0242ac120002"), Name = "Cheddar Cheese", Price = 1.00m });
            _items.Add(new Item() { Id = Guid.Parse("153b4d18-166d-11ed-861d-0242ac120002"), Name = "Pickles", Price = 0.00m});
            _items.Add(new Item() { Id = Guid.Parse("153b51a0-166d-11ed-861d-0242ac120002"), Name = "Ketchup", Price = 0.00m});
            _items.Add(new Item() { Id = Guid.Parse("153b52c2-166d-11ed-861d-0242ac120002"), Name = "Mustard", Price = 0.00m});
            _items.Add(new Item() { Id = Guid.Parse("175c86d8-166e-11ed-861d-0242ac120002"), Name = "American Cheese", Price = 1.00m});
            _items.Add(new Item() { Id = Guid.Parse("175c89bc-166e-11ed-861d-0242ac120002"), Name = "Swiss Cheese", Price = 1.00m});
            // Blue Cheese is the only item with ModifierWeight = 2, and it costs 2.00 while the
            // other cheeses cost 1.00.
            _items.Add(new Item() { Id = Guid.Parse("175c8aac-166e-11ed-861d-0242ac120002"), Name = "Blue Cheese", Price = 2.00m, ModifierWeight = 2 });
            // Gluten Free Bun is the only item with FrequentlyLimitedAvailablity set, and it has
            // the highest price in this list at 4.00.
            _items.Add(new Item() { Id = Guid.Parse("0de354d0-1676-11ed-861d-0242ac120002"), Name = "Gluten Free Bun", Price = 4.00m, FrequentlyLimitedAvailablity = true });
            _items.Add(new Item() { Id = Guid.Parse("0de35660-1676-11ed-861d-0242ac120002"), Name = "No Bun", Price = 0.00m});
            _items.Add(new Item() { Id = Guid.Parse("0de35ad4-1676-11ed-861d-0242ac120002"), Name = "Lettuce Wrap", Price = 0.00m});

            // Ketchup and Mustard are seeded a second time under different Ids, so item names are
            // not unique. Any code that finds an item by name gets whichever one comes first,
            // while the hamburger's ingredients use the earlier pair by Id.
            _items.Add(new Item() { Id = Guid.Parse("ba6ce3f0-1676-11ed-861d-0242ac120002"), Name = "Ketchup", Price = 0m });
            _items.Add(new Item() { Id = Guid.Parse("ba6ce504-1676-11ed-861d-0242ac120002"), Name = "Mustard", Price = 0m });
            _items.Add(new Item() { Id = Guid.Parse("ba6ce70c-1676-11ed-861d-0242ac120002"), Name = "Honey Mustard", Price = 0m });
            _items.Add(new Item() { Id = Guid.Parse("ba6ce7fc-1676-11ed-861d-0242ac120002"), Name = "Relish", Price = 0m });
            _items.Add(new Item() { Id = Guid.Parse("ba6ce8d8-1676-11ed-861d-0242ac120002"), Name = "Mayo", Price = 0m });
            _items.Add(new Item() { Id = Guid.Parse("ba6cee14-1676-11ed-861d-0242ac120002"), Name = "Lettuce", Price = 0m});
            _items.Add(new Item() { Id = Guid.Parse("ba6ceef0-1676-11ed-861d-0242ac120002"), Name = "Hot Sauce", Price = 0m });
            _items.Add(new Item() { Id = Guid.Parse("ba6cefc2-1676-11ed-861d-0242ac120002"), Name = "Green Peppers", Price = 0m });
            _items.Add(new Item() { Id = Guid.Parse("ba6cf094-1676-11ed-861d-0242ac120002"), Name = "Jalapeno Peppers", Price = 0m });
            _items.Add(new Item() { Id = Guid.Parse("ba6cf166-1676-11ed-861d-0242ac120002"), Name = "BBQ Sauce", Price = 0m });
            _items.Add(new Item() { Id = Guid.Parse("ba6cf242-1676-11ed-861d-0242ac120002"), Name = "A1 Sauce", Price = 0m });
            // Fries has its own modifier group, the 9a6d6ade Id, which the sized fries below do
            // not share.
            _items.Add(new Item() { Id = Guid.Parse("ba6cf30a-1676-11ed-861d-0242ac120002"), Name = "Fries", Price = 0m,
                ModifierGroups = new List<ItemModifierGroup>
                {
                    new ItemModifierGroup() { ModifierGroupId = Guid.Parse("9a6d6ade-1677-11ed-861d-0242ac120002") }
                }
            });
            _items.Add(new Item() { Id = Guid.Parse("ba6cf486-1676-11ed-861d-0242ac120002"), Name = "Curly Fries", Price = 0m});
            _items.Add(new Item() { Id = Guid.Parse("ba6cf80a-1676-11ed-861d-0242ac120002"), Name = "Onion Rings", Price = 0m});
            _items.Add(new Item() { Id = Guid.Parse("ba6cf8dc-1676-11ed-861d-0242ac120002"), Name = "Half & Half", Price = 0m});
            // Small, Medium and Large Fries all refer to the same modifier group, the 9a6d6bd8 Id.
            // Any change to that group affects all three sizes.
            _items.Add(new Item() { Id = Guid.Parse("ba6cf9ae-1676-11ed-861d-0242ac120002"), Name = "Small Fries", Price = 0m,
                ModifierGroups = new List<ItemModifierGroup>
                {
                    new ItemModifierGroup() { ModifierGroupId = Guid.Parse("9a6d6bd8-1677-11ed-861d-0242ac120002") }
                }
            });
            _items.Add(new Item() { Id = Guid.Parse("ba6cfa80-1676-11ed-861d-0242ac120002"), Name = "Medium Fries", Price = 0m,
                ModifierGroups = new List<ItemModifierGroup>
                {
                    new ItemModifierGroup() { ModifierGroupId = Guid.Parse("9a6d6bd8-1677-11ed-861d-0242ac120002") }
                }
            });
            _items.Add(new Item() { Id = Guid.Parse("ba6cfb52-1676-11ed-861d-0242ac120002"), Name = "Large Fries", Price = 0m,
                ModifierGroups = new List<ItemModifierGroup>
                {
                    new ItemModifierGroup() { ModifierGroupId = Guid.Parse("9a6d6bd8-1677-11ed-861d-0242ac120002") }
                }
            });
            _items.Add(new Item() { Id = Guid.Parse("ba6cfc24-1676-11ed-861d-0242ac120002"), Name = "Crispy", Price = 0m});
            _items.Add(new Item() { Id = Guid.Parse("ba6cfd00-1676-11ed-861d-0242ac120002"), Name = "Mega Crispy", Price = 0m});

            // Drinks get CourseId drinksId, the course looked up by the name "Drinks".
            _items.Add(new Item() { Id = Guid.Parse("9a6d6e58-1677-11ed-861d-0242ac120002"), Name = "Fountain Soda", Price = 0m, CourseId = drinksId,
                ModifierGroups = new List<ItemModifierGroup>
                {
                    new ItemModifierGroup() { ModifierGroupId = Guid.Parse("9a6d76be-1677-11ed-861d-0242ac120002") }
                }
            });
            // Bottled Water is the only item given a Sku.
            _items.Add(new Item() { Id = Guid.Parse("9a6d6f3e-1677-11ed-861d-0242ac120002"), Name = "Bottled Water", Price = 0m, CourseId = drinksId, Sku = "719362621142"});
            _items.Add(new Item() { Id = Guid.Parse("9a6d701a-1677-11ed-861d-0242ac120002"), Name = "Milk Shake", Price = 0m, CourseId = drinksId,
                ModifierGroups = new List<ItemModifierGroup>
                {
                    new ItemModifierGroup() { ModifierGroupId = Guid.Parse("9a6d7790-1677-11ed-861d-0242ac120002") }
                }
            });
            // Coke, Diet Coke and Mountain Dew, and the Chocolate, Vanilla and Strawberry items
            // below, are also set to the drinks course. Unlike Fountain Soda and Milk Shake, they
            // list no modifier groups of their own.
            _items.Add(new Item() { Id = Guid.Parse("9a6d70ec-1677-11ed-861d-0242ac120002"), Name = "Coke", Price = 0m, CourseId = drinksId });
            _items.Add(new Item() { Id = Guid.Parse("9a6d71d2-1677-11ed-861d-0242ac120002"), Name = "Diet Coke", Price = 0m, CourseId = drinksId});
            _items.Add(new Item() { Id = Guid.Parse("9a6d7376-1677-11ed-861d-0242ac120002"), Name = "Mountain Dew", Price = 0m, CourseId = drinksId});
            _items.Add(new Item() { Id = Guid.Parse("9a6d7452-1677-11ed-861d-0242ac120002"), Name = "Chocolate", Price = 0m, CourseId = drinksId});
            _items.Add(new Item() { Id = Guid.Parse("9a6d751a-1677-11ed-861d-0242ac120002"), Name = "Vanilla", Price = 0m, CourseId = drinksId});
            _items.Add(new Item() { Id = Guid.Parse("9a6d75ec-1677-11ed-861d-0242ac120002"), Name = "Strawberry", Price = 0m, CourseId = drinksId});
        }

        /// <summary>
        /// Adds a single item group with a fixed Id. The group lists no members.
        /// </summary>
        private void AddItemGroups()
        {
            _itemGroups.Add(new ItemGroup() { Id = Guid.Parse("3D223237-AA55-470B-A8FF-1FD351D128E2"), Name = "Item Group 1"});
        }

        /// <summary>
        /// Adds four jobs with fixed Guid Ids. Guid.Parse accepts the upper-case hex used here just
        /// as it accepts the lower-case hex used for the items.
        /// </summary>
        private void AddJobs()
        {
            _jobs.Add(new Job() { Id = Guid.Parse("DCACFF15-D09F-4400-89D8-153333DCAFBC"), Name = "Cashier" });
            _jobs.Add(new Job() { Id = Guid.Parse("8A6083D2-2793-4718-9F1E-F910DEF73680"), Name = "Server" });
            _jobs.Add(new Job() { Id = Guid.Parse("E5DC3FBE-CEEC-41FB-B7EC-30F311CE3B85"), Name = "Bartender" });
            _jobs.Add(new Job() { Id = Guid.Parse("F1DFEF5C-DCAD-433E-87E1-4B89B9038456"), Name = "Manager" });
        }
        
        /// <summary>
        /// Sets up hardware for the device that GetDevice returns: one cash drawer, one printer
        /// plugin record, and one printer that uses that plugin. The drawer and printer store
        /// device.Id, and the printer stores the plugin's Id, so the plugin has to be created
        /// before the printer.
        /// </summary>
        private void AddHardwarePlugins()
        {
            // DeviceHost.Number is cast to byte to match GetDevice's parameter. If GetDevice finds
            // no device and returns null, device.Id below throws.
            var device = GetDevice((byte)DeviceHost.Number);
            // The drawer is numbered 1 on its device, with DrawerType.None, and its Id comes from
            // GetNextId.
            var drawer1 = new TemporarySettings.CashDrawer() { DeviceId = device.Id, DrawerNumber = 1, Id = GetNextId(), Name = "Device 1 - Drawer 1",Type = DrawerType.None};
            _cashDrawers.Add(drawer1);

            // The plugin record stores a path to an assembly on disk, and its Type is Printer. Its
            // Id is read back below as the printer's PrinterPluginId.
            var printer = new Plugin()
            {
                Id = GetNextId(),
                Name = "Epson Printer Support",
                Type = PluginType.Printer,
                AssemblyPath = "c:\\TestProjets\\EpsonSerialPrinter\\bin\\Debug\\net6.0\\EpsonPrinters.dll"
            };
            _plugins.Add(printer);
            
            // The printer sets both serial settings (ComPort and BaudRate) and a network Address.
            // Which of them applies depends on how InterfaceType is used by the printer plugin.
            // StoredImageNumber.One is set alongside the PrintJob.AddImage(1) call in the
            // PrintOrder script.
            var printer1 = new Printer() { Id = GetNextId(),
                DeviceId = device.Id, 
                ComPort = 3, 
                BaudRate = 9600, 
                Handshake = Plugins.Printing.PrinterHandshake.None,
                InterfaceType = Plugins.Printing.PrinterInterfaceType.UsbTcpEthernet,
                Address = "192.168.1.132",
                Model = "Epson TM-T88",
                Parity = Plugins.Printing.PrinterParity.None,
                PrinterPluginId = printer.Id,
                Width = 42,
                StoredImageNumber = PrinterImageNumber.One
            };
            _printers.Add(printer1);

        }
        /// <summary>
        /// Adds the modifier codes with Ids from TemporarySettingsIds. Abbreviation holds the short
        /// form, such as "XT" for Extra or "1/4" for Quarter.
        /// </summary>
        private void AddModifierCodes()
        {
            _modifierCodes.Add(new ModifierCode() { Id = TemporarySettingsIds.ModifierCodeGrilled, Name = "Grilled", Abbreviation = "GRILLED"});
            // No is the only code given ModifierCodeType.No. On The Side sets Normal explicitly,
            // and every other code keeps the default Type.
            _modifierCodes.Add(new ModifierCode() { Id = TemporarySettingsIds.ModifierCodeNo, Name = "No", Type = ModifierCodeType.No, Abbreviation = "NO"});
            _modifierCodes.Add(new ModifierCode() { Id = TemporarySettingsIds.ModifierCodeExtra, Name = "Extra", Abbreviation = "XT"});
            _modifierCodes.Add(new ModifierCode() { Id = TemporarySettingsIds.ModifierCodeSide, Name = "Side", Abbreviation = "SD"});
            _modifierCodes.Add(new ModifierCode() { Id = TemporarySettingsIds.ModifierCodeLight, Name = "Light", Abbreviation = "LT"});
            _modifierCodes.Add(new ModifierCode() { Id = TemporarySettingsIds.ModifierCodeHeavy, Name = "Heavy", Abbreviation = "HV"});
            _modifierCodes.Add(new ModifierCode() { Id = TemporarySettingsIds.ModifierCodeOnly, Name = "Only", Abbreviation = "ONLY"});
            _modifierCodes.Add(new ModifierCode() { Id = TemporarySettingsIds.ModifierCodeQuarter, Name = "Quarter", Abbreviation = "1/4"});
            _modifierCodes.Add(new ModifierCode() { Id = TemporarySettingsIds.ModifierCodeAdd, Name = "Add", Abbreviation = "ADD"});
            _modifierCodes.Add(new ModifierCode() { Id = TemporarySettingsIds.ModifierCodeOnSide, Name = "On The Side", Type = ModifierCodeType.Normal, Abbreviation = "ONSD"});
            _modifierCodes.Add(new ModifierCode() { Id = TemporarySettingsIds.ModifierCode2x, Name = "2X", Abbreviation = "2X"});
            _modifierCodes.Add(new ModifierCode() { Id = TemporarySettingsIds.ModifierCodeComment, Name = "Comment", Abbreviation = "CMT"});
        }

        /// <summary>
        /// Stores two JavaScript programs as plain text under the names PrintOrder and PrintChits.
        /// The code in them reads host objects such as PrintJob, PrintHelper, Order, CurrentOrder,
        /// Site and Party.
        /// </summary>
        private void AddScripts()
        {
            // In this C# verbatim string, a doubled quote ("") produces one " in the script.
            // printChitModifiers prints each modifier as a line indented by two spaces with its
            // quantity and description. Only when the price is above zero does it add the amount
            // on the right. AddBalanceDueToPrintJob prints CurrentOrder.Balance when it is
            // nonzero, and printChits prints one fixed line.
            var printChitsCode = @"

                function printChitModifiers(modifiers)
                {
                    for (let i = 0; i < modifiers.Count; i++)
                    {
                        var modifier = modifiers[i];

                        if (modifier.Price > 0)
                        {
                            PrintJob.AddLeftRightLine('  ' + modifier.Quantity + ' ' + modifier.Description, PrintHelper.ConvertDecimalToCurrencyString(modifier.Price));
                        }
                        else
                        {
                            PrintJob.AddLine('  ' + modifier.Quantity + ' ' + modifier.Description);
                        }

                        printModifiers(modifier.Modifiers)
                    }
                }

                function AddBalanceDueToPrintJob()
                {
                    if (CurrentOrder.Balance != 0)
                    {
                        PrintJob.AddLeftAndRightLine(""Balance Due:"", PrintHelper.ConvertDecimalToCurrencyString(CurrentOrder.Balance));
                    }
                    else
                    {
                        PrintJob.AddLine(""No balance is due."");
                    }
                }

                function printChits()
                {
                    PrintJob.AddLine(""This is a chit"");
                }
";
            
            // printModifiers calls itself for each modifier's own Modifiers, so nested modifiers
            // print at the same two-space indent as their parent. printOrder prints a header, then
            // copies Order.Items and sorts the copy by SequenceNumber. It collects the distinct
            // seats of items that are neither deleted nor voided, and with two or more seats it
            // prints one section per seat. Each section walks Order.Items in list order and ends
            // with that seat's subtotal. Otherwise it prints the sorted copy. A quantity prints
            // with its split count when SplitCount > 1, so Quantity 1 with SplitCount 3 shows as
            // "1/3".
            var printOrderCode = @"

                function printModifiers(modifiers)
                {
                    for (let i = 0; i < modifiers.Count; i++)
                    {
                        var modifier = modifiers[i];

                        if (modifier.Price > 0)
                        {
                            PrintJob.AddLeftRightLine('  ' + modifier.Quantity + ' ' + modifier.Description, PrintHelper.ConvertDecimalToCurrencyString(modifier.Price));
                        }
                        else
                        {
                            PrintJob.AddLine('  ' + modifier.Quantity + ' ' + modifier.Description);
                        }

                        printModifiers(modifier.Modifiers)
                    }
                }

                function printOrder()
                {
                    //const money = new Intl.NumberFormat('en-US', { style: 'currency', currency: 'USD', signDisplay:'always' });
                    //const money = new Intl.NumberFormat('en-US');

                    PrintJob.AddImage(1);
                    PrintJob.AddCenteredLine(Site.Name);
                    PrintJob.AddCenteredLine(Site.Address);
                    PrintJob.AddCenteredLine(Site.City + ', ' + Site.State + ' ' + Site.ZipCode);
                    PrintJob.AddNewLine();

                    var currentTime = new Date();

                    PrintJob.AddLeftRightLine(PrintHelper.GetShortDate(currentTime), PrintHelper.GetShortTime(currentTime));
                    PrintJob.AddLine('Order Name: ' + Party.Name);
                    PrintJob.AddNewLine(2);

                    let uniqueSeats = new Array();
                    let sortedItems = new Array();

                    for (let i = 0; i < Order.Items.Count; i++)
                    {
                        var orderItem = Order.Items[i];

                        sortedItems.push(orderItem);
                    }

                    sortedItems.sort((a, b) => a.SequenceNumber - b.SequenceNumber);

                    for (let i = 0; i < sortedItems.length; i++)
                    {
                        var orderItem = sortedItems[i];

                        if (orderItem.Deleted || orderItem.Voided)
                        {
                            continue;
                        }

                        if (!uniqueSeats.includes(orderItem.Seat))
                        {
                            uniqueSeats.push(orderItem.Seat);
                        }
                    }

                    // If there is more than 1 seat then print by seat.

                    if (uniqueSeats.length > 1)
                    {
                        uniqueSeats.sort();

                        for (let i = 0; i < uniqueSeats.length; i++)
                        {
                            var subTotalForSeat = 0.0;

                            if (i > 0)
                            {
                                PrintJob.AddNewLine();
                            }

                            PrintJob.AddCenteredLine('*** Seat: ' + uniqueSeats[i] + ' ***');

                            for (let j = 0; j < Order.Items.Count; j++)
                            {
                                var orderItem = Order.Items[j];

                                if (orderItem.Deleted || orderItem.Voided || orderItem.Seat != uniqueSeats[i])
                                {
                                    continue;
                                }

                                subTotalForSeat += orderItem.Price

                                var quantityToDisplay = orderItem.SplitCount > 1 ? orderItem.Quantity + '/' + orderItem.SplitCount : orderItem.Quantity;

                                PrintJob.AddLeftRightLine(quantityToDisplay + ' ' + orderItem.Description, PrintHelper.ConvertDecimalToCurrencyString(orderItem.Price));

                                if (orderItem.Message.length > 0)
                                {
                                    PrintJob.AddLine('  * ' + orderItem.Message);
                                }

                                printModifiers(orderItem.Modifiers);
                            }

                            PrintJob.AddNewLine();
                            PrintJob.AddLeftRightLine('Subtotal for Seat ' + uniqueSeats[i], PrintHelper.ConvertDecimalToCurrencyString(subTotalForSeat));
                        }
                    }
                    else
                    {
                        for (let i = 0; i < sortedItems.length; i++)
                        {
                            var orderItem = sortedItems[i];

                            if (orderItem.Deleted || orderItem.Voided)
                            {
                                continue;
                            }

                            var quantityToDisplay = orderItem.SplitCount > 1 ? orderItem.Quantity + '/' + orderItem.SplitCount : orderItem.Quantity;

                            PrintJob.AddLeftRightLine(quantityToDisplay + ' ' + orderItem.Description, PrintHelper.ConvertDecimalToCurrencyString(orderItem.Price));

                            if (orderItem.Message.length > 0)
                            {
                                Printer.PrintLine('  * ' + orderItem.Message);
                                PrintJob.AddLine('  * ' + orderItem.Message);
                            }

                            printModifiers(orderItem.Modifiers);
                        }
                    }

                    // Let it go!

                    uniqueSeats = null;

                    if (Order.Surcharges.Count > 0)
                    {
                        PrintJob.AddNewLine();

                        var m = new Map();

                        for (let i = 0; i < Order.Surcharges.Count; i++)
                        {
                            var surcharge = Order.Surcharges[i];

                            if (!surcharge.Deleted)
                            {
                                if (m.has(surcharge.Name))
                                {
                                    var newAmount = m.get(surcharge.Name) + surcharge.Amount;
                                    m.set(surcharge.Name, newAmount);
                                }
                                else
                                {
                                    m.set(surcharge.Name, surcharge.Amount)
                                }
                            }
                        }

                        for (let i = 0; i < m.size; i++)
                        {
                            var surChargeName = Array.from(m.keys())[i];
                            var surchargeValue = m.get(Array.from(m.keys())[i]);

                            if (surchargeValue > 0)
                            {
                                PrintJob.AddLeftRightLine(surChargeName, PrintHelper.ConvertDecimalToCurrencyString(surchargeValue));
                            }
                        }
                    }

                    PrintJob.AddNewLine();

                    PrintJob.Bold = true;
                    PrintJob.AddLeftRightLine(""Subtotal:"", PrintHelper.ConvertDecimalToCurrencyString(Order.Subtotal));
                    PrintJob.AddLeftRightLine(""Tax"", PrintHelper.ConvertDecimalToCurrencyString(Order.Tax));
                    PrintJob.DoubleHeight = true;
                    PrintJob.AddLeftRightLine(""Total"", PrintHelper.ConvertDecimalToCurrencyString(Order.Total));
                    PrintJob.Bold = false;
                    PrintJob.DoubleHeight = false;

                    PrintJob.AddNewLine(5);
                    PrintJob.AddCut();
                }
            ";

            // Scripts are registered by Name, so whatever runs them must look them up as
            // "PrintOrder" and "PrintChits". Their Ids come from GetNextId.
            _scripts.Add(new Script() { Id = GetNextId(), Name = "PrintOrder", Code = printOrderCode});
            _scripts.Add(new Script() { Id = GetNextId(), Name = "PrintChits", Code = printChitsCode});
        }

        /// <summary>
        /// Adds one sample service charge, limited to a list of valid items.
        /// </summary>
        private void AddSurcharges()
        {
            // Amount 0.5 is paired with SurchargeMethod.AmountPerItem and LimitItems = true.
            // ValidItemIds lists the single item Guid the charge is meant to apply to, and that
            // Guid does not appear among the item Ids written out in AddItems. In the PrintOrder
            // script, surcharges with the same Name are added together, so two lines of 0.50 each
            // would print as one line of 1.00, and only totals above zero are printed.
            var surcharge1 = new TemporarySettings.Surcharge()
            {
                Amount = 0.5m,
                Id = new Guid("90d7b0c4-11e5-11ed-861d-0242ac120002"),
                LimitItems = true,
                Method = SurchargeMethod.AmountPerItem,
                Name = "Hamburger Surcharge",
                Type = SurchargeType.ServiceCharge,
                ValidItemIds = new List<Guid>() { Guid.Parse("083d38b9-2075-4865-8b4f-d749ee79395e") }
            };

            // The surcharge is kept only in the in-memory list, like every other record this file
            // seeds.
            _surcharges.Add(surcharge1);
        }
    }
}
