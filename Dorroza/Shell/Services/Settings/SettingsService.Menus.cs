/*
 * Builds an in-memory catalog of four menus, then flattens it into a separate list of priced
 * entries. AddMenus first appends Menu objects to _menus. Each menu holds categories of MenuItem
 * records, and each record carries a single Price, a list of MenuItemOption variants with their
 * own prices, or no price at all. Once all menus are in place it calls PopulateMenuIds, and only
 * then walks every menu, category, item and option in order, adding one Item per menu item and one
 * more per option to _items. Every Item produced in one call shares a single freshly generated
 * CourseId, and neither field is cleared first, so this method only appends.
 */
using Serilog;
using System.Text.Json;
using Dorroza.Shell.TemporarySettings;

namespace Dorroza.Shell.Services.Settings;

public partial class SettingsService : ISettingsService
{
    #region Private Methods
    
    /// <summary>
    /// Takes no input and returns nothing; its whole effect lands on the _menus and _items fields
    /// shared with the rest of the partial class. The order of its three stages matters. The menu
    /// tree must be complete before PopulateMenuIds runs, and that call must finish before the
    /// flattening loop reads ItemId values from the tree. Calling the method twice would append a
    /// second full copy of all four menus and flatten everything again under a new CourseId,
    /// because no step checks for existing menus or names.
    /// </summary>
    private void AddMenus()
    
    {
        // First menu: two categories with two items each, all priced directly and none with
        // options. Flattening turns it into exactly four Items in the order written: the two
        // beverages at 1.99, then the two pancake items at 2.99.
        _menus.Add(new Menu()
        {
            Name = "Breakfast",
            Categories = new()
            {
                new MenuCategory()
                {
                    // Category and item names are plain strings with no uniqueness rule. The third
                    // menu has a category with this same name that repeats both of these items at
                    // the same price, so Name alone cannot tell the entries apart once they reach
                    // _items.
                    Name = "Beverages",
                    Items = new List<MenuItem>()
                    {
                        new MenuItem()
                        {
                            // A MenuItem with a Price and no Options becomes exactly one flattened
                            // Item, with Name and Price taken unchanged. Its options loop further
                            // down adds nothing for it when its Options collection is empty.
                            Name = "OJ",
                            Price = 1.99m,
                        },
                        new MenuItem()
                        {
                            Name = "Apple Juice",
                            Price = 1.99m,
                        }
                    }
                },
                new MenuCategory()
                {
                    Name = "Pancakes",
                    Items = new List<MenuItem>()
                    {
                        new MenuItem()
                        {
                            // The m suffix makes these decimal literals, so amounts such as 2.99
                            // are held exactly as decimals rather than approximated in binary
                            // floating point. Both pancake items share this price.
                            Name = "Banana Pancakes",
                            Price = 2.99m
                        },
                        new MenuItem()
                        {
                            Name = "Chocolate Chip Pancakes",
                            Price = 2.99m
                        }
                    }
                }
            }
    
        });
        // Second menu: two categories and five items, all priced directly. Flattening adds five
        // Items here, which brings the running total after the first two menus to nine. The burger
        // category holds the only item in this menu that sets an ItemId in its initializer.
        _menus.Add(new Menu()
        {
            Name = "Lunch",
            Categories = new()
            {
                new MenuCategory()
                {
                    // Both sandwich items cost 7.99. Like most items in this method, neither sets
                    // an ItemId in its initializer, so any Id they carry into _items comes from
                    // PopulateMenuIds or from MenuItem's own default.
                    Name = "Sandwiches",
                    Items = new List<MenuItem>()
                    {
                        new MenuItem()
                        {
                            // Names are stored verbatim, ampersand included, and the flattened
                            // Item takes this exact text as its Name. Any display of the name, or
                            // lookup by it, sees precisely this string.
                            Name = "Ham & Cheese Sandwich",
                            Price = 7.99m
                        },
                        new MenuItem()
                        {
                            Name = "Turkey Sandwich",
                            Price = 7.99m
                        }
                    }
                },
                new MenuCategory()
                {
                    Name = "Burgers",
                    Items = new List<MenuItem>()
                    {
                        new MenuItem()
                        {
                            // This item's ItemId comes from TemporarySettingsIds.HamburgerItem
                            // instead of being left unset. The main-course burger in the third
                            // menu sets the same value and the same 2.99 price. The flattening
                            // loop assigns whatever ItemId each item holds at that point to
                            // Item.Id, so both entries enter _items separately. Burger prices in
                            // this category step up by 2.00: 2.99, 4.99, 6.99.
                            Name = "Hamburger",
                            Price = 2.99m,
                            ItemId = TemporarySettingsIds.HamburgerItem,      
                        },
                        new MenuItem()
                        {
                            Name = "Double Burger",
                            Price = 4.99m,
                        },
                        new MenuItem()
                        {
                            Name = "Tripple Burger",
                            Price = 6.99m,
                        }
                    }
                }
            }
    
        });
        // Third and largest menu. Unlike the first two, it mixes three pricing shapes: items with
        // a single Price, items whose prices live only in an Options list, and items with neither.
        // Its categories run from food through drinks and merchandise to seven categories named
        // only by number. Flattening visits them strictly in the order listed, so this menu's
        // Items sit between the second menu's and the fourth menu's in _items.
        _menus.Add(new Menu()
        {
            Name = "Dinner",
            Categories = new()
            {
                new MenuCategory()
                {
                    // This category repeats the two juices from the breakfast menu with the same
                    // names and prices. It adds six drinks priced only through options, plus two
                    // more directly priced drinks. Worked total: ten items plus six items times
                    // three options gives 28 flattened Items from this category alone.
                    Name = "Beverages",
                    Items = new List<MenuItem>()
                    {
                        new MenuItem()
                        {
                            // An item with Options sets no Price of its own. Its own flattened
                            // Item therefore carries whatever Price a MenuItem has when left
                            // unset, and each option adds a further Item. This item yields four
                            // entries in order: the bare item name, then the item name followed by
                            // a space and Fountain at 2.49, Can at 3.00 and Bottle at 3.25.
                            Name = "Coke",
                            Options = new List<MenuItemOption>()
                            {
                                new MenuItemOption()
                                {
                                    // Option names are not unique across items, since every
                                    // option-priced drink here reuses the same three names and
                                    // prices. The flattened Names stay distinct only because the
                                    // loop prefixes each option with its parent item's Name. Two
                                    // options of one item sharing a Name would therefore produce
                                    // two entries with identical Names.
                                    Name = "Fountain",
                                    Price = 2.49m,
                                },
                                new MenuItemOption()
                                {
                                    Name = "Can",
                                    Price = 3.00m,
                                },
                                new MenuItemOption()
                                {
                                    Name = "Bottle",
                                    Price = 3.25m,
                                }
                            }
                        },
                        new MenuItem()
                        {
                            Name = "Diet Coke",
                            Options = new List<MenuItemOption>()
                            {
                                new MenuItemOption()
                                {
                                    // Same three options and prices as the item above. Each
                                    // MenuItemOption is a separate object created by its own
                                    // initializer, so editing one drink's options here leaves the
                                    // others unchanged.
                                    Name = "Fountain",
                                    Price = 2.49m,
                                },
                                new MenuItemOption()
                                {
                                    Name = "Can",
                                    Price = 3.00m,
                                },
                                new MenuItemOption()
                                {
                                    Name = "Bottle",
                                    Price = 3.25m,
                                }
                            }
                        },
                        new MenuItem()
                        {
                            Name = "Sprite",
                            Options = new List<MenuItemOption>()
                            {
                                new MenuItemOption()
                                {
                                    // Again Fountain, Can and Bottle at 2.49, 3.00 and 3.25. No
                                    // option initializer in this method sets ItemId, so the Id
                                    // each flattened option receives is whatever option.ItemId
                                    // holds after PopulateMenuIds has run.
                                    Name = "Fountain",
                                    Price = 2.49m,
                                },
                                new MenuItemOption()
                                {
                                    Name = "Can",
                                    Price = 3.00m,
                                },
                                new MenuItemOption()
                                {
                                    Name = "Bottle",
                                    Price = 3.25m,
                                }
                            }
                        },
                        new MenuItem()
                        {
                            Name = "Fanta",
                            Options = new List<MenuItemOption>()
                            {
                                new MenuItemOption()
                                {
                                    // Fourth option-priced drink with the identical trio. Its
                                    // entries land in _items directly after the previous drink's,
                                    // because the loop adds an item and all of its options before
                                    // moving to the next item.
                                    Name = "Fountain",
                                    Price = 2.49m,
                                },
                                new MenuItemOption()
                                {
                                    Name = "Can",
                                    Price = 3.00m,
                                },
                                new MenuItemOption()
                                {
                                    Name = "Bottle",
                                    Price = 3.25m,
                                }
                            }
                        },
                        new MenuItem()
                        {
                            Name = "Dr Pepper",
                            Options = new List<MenuItemOption>()
                            {
                                new MenuItemOption()
                                {
                                    // The trio repeats once more. Option order in the list sets
                                    // the order of the flattened entries, here Fountain, then Can,
                                    // then Bottle, with no sorting by name or price.
                                    Name = "Fountain",
                                    Price = 2.49m,
                                },
                                new MenuItemOption()
                                {
                                    Name = "Can",
                                    Price = 3.00m,
                                },
                                new MenuItemOption()
                                {
                                    Name = "Bottle",
                                    Price = 3.25m,
                                }
                            }
                        },
                        new MenuItem()
                        {
                            Name = "Mountain Dew",
                            Options = new List<MenuItemOption>()
                            {
                                new MenuItemOption()
                                {
                                    // Last option-priced drink in this category. After it come
                                    // four directly priced drinks at 1.99, and each of those
                                    // produces just one Item.
                                    Name = "Fountain",
                                    Price = 2.49m,
                                },
                                new MenuItemOption()
                                {
                                    Name = "Can",
                                    Price = 3.00m,
                                },
                                new MenuItemOption()
                                {
                                    Name = "Bottle",
                                    Price = 3.25m,
                                }
                            }
                        },
                        new MenuItem()
                        {
                            Name = "Milk",
                            Price = 1.99m,
                        },
                        new MenuItem()
                        {
                            Name = "Chocolate Milk",
                            Price = 1.99m,
                        },
                        new MenuItem()
                        {
                            Name = "OJ",
                            Price = 1.99m,
                        },
                        new MenuItem()
                        {
                            Name = "Apple Juice",
                            Price = 1.99m,
                        }
                    }
                },
                new MenuCategory()
                {
                    Name = "Appetizers",
                    Items = new List<MenuItem>()
                    {
                        new MenuItem()
                        {
                            // This item sets neither Price nor Options, so it flattens to a single
                            // Item whose Price is whatever MenuItem leaves unset. The fourth menu
                            // lists an item with the same name at 2.99, and the two are separate
                            // objects with nothing linking them.
                            Name = "Nachos"
                        }
                    }
                },
                new MenuCategory()
                {
                    Name = "Soups",
                    Items = new List<MenuItem>()
                    {
                        new MenuItem()
                        {
                            // Soup items follow the drink pattern, with three serving options each
                            // and no Price on the item itself. Four soups, each giving one bare
                            // entry plus three option entries, add 16 Items from this category.
                            Name = "Chicken Noodle Soup",
                            Options = new List<MenuItemOption>()
                            {
                                new MenuItemOption()
                                {
                                    // Soup option prices match the drink trio exactly: 2.49, 3.00
                                    // and 3.25, in that order, for the three serving names.
                                    Name = "Bowl",
                                    Price = 2.49m,
                                },
                                new MenuItemOption()
                                {
                                    Name = "Cup",
                                    Price = 3.00m,
                                },
                                new MenuItemOption()
                                {
                                    Name = "Bread Bowl",
                                    Price = 3.25m,
                                }
                            }
                        },
                        new MenuItem()
                        {
                            Name = "Tomato Soup",
                            Options = new List<MenuItemOption>()
                            {
                                new MenuItemOption()
                                {
                                    // Same three serving options as the soup above. Each flattened
                                    // name is the item Name, one space, then the option Name,
                                    // giving the item name followed by Bowl, Cup and Bread Bowl in
                                    // turn.
                                    Name = "Bowl",
                                    Price = 2.49m,
                                },
                                new MenuItemOption()
                                {
                                    Name = "Cup",
                                    Price = 3.00m,
                                },
                                new MenuItemOption()
                                {
                                    Name = "Bread Bowl",
                                    Price = 3.25m,
                                }
                            }
                        },
                        new MenuItem()
                        {
                            Name = "Cream of Mushroom Soup",
                            Options = new List<MenuItemOption>()
                            {
                                new MenuItemOption()
                                {
                                    // Third soup. Its options carry the same prices, and each
                                    // becomes its own Item sharing the run's single CourseId.
                                    Name = "Bowl",
                                    Price = 2.49m,
                                },
                                new MenuItemOption()
                                {
                                    Name = "Cup",
                                    Price = 3.00m,
                                },
                                new MenuItemOption()
                                {
                                    Name = "Bread Bowl",
                                    Price = 3.25m,
                                }
                            }
                        },
                        new MenuItem()
                        {
                            Name = "Vegetable Soup",
                            Options = new List<MenuItemOption>()
                            {
                                new MenuItemOption()
                                {
                                    // Fourth and last soup. It closes the category with its bare
                                    // entry followed by its three option entries.
                                    Name = "Bowl",
                                    Price = 2.49m,
                                },
                                new MenuItemOption()
                                {
                                    Name = "Cup",
                                    Price = 3.00m,
                                },
                                new MenuItemOption()
                                {
                                    Name = "Bread Bowl",
                                    Price = 3.25m,
                                }
                            }
                        }
                    }
                },
                new MenuCategory()
                {
                    Name = "Salads",
                    Items = new List<MenuItem>()
                    {
                        new MenuItem()
                        {
                            // A single-item category priced directly at 22.00, which flattens to
                            // exactly one Item.
                            Name = "Cobb",
                            Price = 22.00m
                        }
                    }
                },
                new MenuCategory()
                {
                    Name = "Main Courses",
                    Items = new List<MenuItem>()
                    {
                        new MenuItem()
                        {
                            // Sets the same TemporarySettingsIds.HamburgerItem value and the same
                            // 2.99 price as the Lunch burger, so two menu entries begin with one
                            // shared ItemId. The other main courses set no ItemId in their
                            // initializers and are priced directly, from 18.00 up to 45.00, one
                            // Item each.
                            Name = "Hamburger",
                            Price = 2.99m,
                            ItemId = TemporarySettingsIds.HamburgerItem,
                        },
                        new MenuItem()
                        {
                            Name = "Steak",
                            Price = 45.00m,
                        },
                        new MenuItem()
                        {
                            Name = "Chicken",
                            Price = 24.00m,
                        },
                        new MenuItem()
                        {
                            Name = "Pork",
                            Price = 22.00m,
                        },
                        new MenuItem()
                        {
                            Name = "Fish",
                            Price = 36.00m,
                        },
                        new MenuItem()
                        {
                            Name = "Vegetables",
                            Price = 18.00m,
                        }
                    }
                },
                new MenuCategory()
                {
                    Name = "Desserts",
                    Items = new List<MenuItem>()
                    {
                        new MenuItem()
                        {
                            // Both dessert items are priced directly at 12.99 and flatten to one
                            // Item each.
                            Name = "Pie Whole",
                            Price = 12.99m,
                        },
                        new MenuItem()
                        {
                            Name = "Cake Whole",
                            Price = 12.99m,
                        }
                    }
                },
                new MenuCategory()
                {
                    Name = "Merch",
                    Items = new List<MenuItem>()
                    {
                        new MenuItem()
                        {
                            // Merchandise uses the same MenuItem type as food, so it flows into
                            // _items exactly like any other item, with each Price taken as
                            // written. Four items here give four Items.
                            Name = "Hat",
                            Price = 12.99m,
                        },
                        new MenuItem()
                        {
                            Name = "T-Shirt",
                            Price = 6.99m,
                        },
                        new MenuItem()
                        {
                            Name = "Hoodie",
                            Price = .99m,
                        },
                        new MenuItem()
                        {
                            Name = "Glassware",
                            Price = 33.99m,
                        }
                    }
                },
                new MenuCategory()
                {
                    Name = "Beer",
                    Items = new List<MenuItem>()
                    {
                        new MenuItem()
                        {
                            // The first two beer items are priced only through five options each,
                            // so each flattens to six Items: the bare name plus one per size or
                            // container. Most items after them carry a flat 5.00 Price, and the
                            // final stretch of the category sets no Price at all, so those entries
                            // are unpriced in _items.
                            Name = "Bud Light",
                            Options = new List<MenuItemOption>()
                            {
                                new MenuItemOption()
                                {
                                    // These options are named by size or container. Prices run
                                    // 5.00, 7.00, 12.00, 6.00, 5.50 in list order, and flattening
                                    // keeps that order rather than sorting by price.
                                    Name = "8oz",
                                    Price = 5.00m
                                },
                                new MenuItemOption()
                                {
                                    Name = "12oz",
                                    Price = 7.00m
                                },
                                new MenuItemOption()
                                {
                                    Name = "40oz",
                                    Price = 12.00m
                                },
                                new MenuItemOption()
                                {
                                    Name = "Bottle",
                                    Price = 6.00m
                                },
                                new MenuItemOption()
                                {
                                    Name = "Can",
                                    Price = 5.50m
                                }
                            }
                        },
                        new MenuItem()
                        {
                            Name = "Coors Light",
                            Options = new List<MenuItemOption>()
                            {
                                new MenuItemOption()
                                {
                                    // Same five options and prices as the first beer item. Worked
                                    // count: two option-priced items give 2 × (1 + 5) = 12 Items
                                    // before any of the flat-priced beers are added.
                                    Name = "8oz",
                                    Price = 5.00m
                                },
                                new MenuItemOption()
                                {
                                    Name = "12oz",
                                    Price = 7.00m
                                },
                                new MenuItemOption()
                                {
                                    Name = "40oz",
                                    Price = 12.00m
                                },
                                new MenuItemOption()
                                {
                                    Name = "Bottle",
                                    Price = 6.00m
                                },
                                new MenuItemOption()
                                {
                                    Name = "Can",
                                    Price = 5.50m
                                }
                            }
                        },
                        new MenuItem()
                        {
                            Name = "Miller Lite",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "Corona Extra",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "Michelob ULTRA",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "Stella Artois",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "Modelo Especial",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "Guinness Draught",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "Blue Moon Belgian",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "Heineken",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "Budweiser",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "Lagunitas IPA",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "Corona Light",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "New Belgium Fat Tire Amber Ale",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "New Belgium Voodoo Ranger Imperial IPA",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "Yuengling Traditional Lager",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "Corona Premier",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "Pabst Blue Ribbon",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "Sierra Nevada Hazy Little Thing IPA",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "Samuel Adams Octoberfest",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "Founders All Day IPA",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "Dos Equis Lager",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "Miller High Life American Lager Beer",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "Coors Banquet Lager Beer",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "Bud Light Platinum",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "Bell’s Two Hearted Ale IPA",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "Bud Light Lime",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "Modelo Negra",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "Pacifico Clara",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "Samuel Adams Boston Lager Beer",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "Peroni Nastro Azzurro Pale Lager Beer",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "Allagash White",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "Narragansett Lager",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "Busch Light",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "Guinness Extra Stout",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "Michelob Ultra Pure Gold",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "Sierra Nevada Pale Ale",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "Cigar City Brewing Jai Alai IPA",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "Left Hand Milk Stout Nitro",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "New Belgium Voodoo Ranger IPA",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "Shiner Bock",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "Natural Light",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "Victory Brewing Sour Monkey",
                            Price = 5.00m
                        },
                        new MenuItem()
                        {
                            Name = "Lawson’s Sip of Sunshine IPA"
                        },
                        new MenuItem()
                        {
                            Name = "Lagunitas Little Sumpin’ Sumpin’ Ale"
                        },
                        new MenuItem()
                        {
                            Name = "Dogfish Head Seaquench Ale"
                        },
                        new MenuItem()
                        {
                            Name = "New Belgium Voodoo Ranger Juicy Haze IPA"
                        },
                        new MenuItem()
                        {
                            Name = "Victory Golden Monkey"
                        },
                        new MenuItem()
                        {
                            Name = "Heineken Light"
                        },
                        new MenuItem()
                        {
                            Name = "Lagunitas Hazy Wonder"
                        },
                        new MenuItem()
                        {
                            Name = "Kona Big Wave Golden Ale"
                        },
                        new MenuItem()
                        {
                            Name = "Dogfish Head 90 Minute IPA"
                        },
                        new MenuItem()
                        {
                            Name = "Mighty Squirrel Cloud Candy IPA"
                        },
                        new MenuItem()
                        {
                            Name = "Elysian Brewing Space Dust IPA"
                        },
                        new MenuItem()
                        {
                            Name = "Lagunitas DayTime IPA"
                        },
                        new MenuItem()
                        {
                            Name = "Rolling Rock Extra Pale"
                        },
                        new MenuItem()
                        {
                            Name = "Shipyard Seasonal"
                        },
                        new MenuItem()
                        {
                            Name = "Lord Hobo Boomsauce Double IPA"
                        },
                        new MenuItem()
                        {
                            Name = "Tecate"
                        },
                        new MenuItem()
                        {
                            Name = "Night Shift Santilli IPA"
                        },
                        new MenuItem()
                        {
                            Name = "Red Stripe"
                        },
                        new MenuItem()
                        {
                            Name = "Pilsner Urquell Beer"
                        },
                        new MenuItem()
                        {
                            Name = "Corona Extra Coronita"
                        },
                        new MenuItem()
                        {
                            Name = "Oskar Blues Dale’s Pale Ale"
                        },
                        new MenuItem()
                        {
                            Name = "Breckenridge Brewery 15 Can Sampler Pack"
                        },
                        new MenuItem()
                        {
                            Name = "Sixpoint Resin"
                        },
                        new MenuItem()
                        {
                            Name = "Hoegaarden White"
                        },
                        new MenuItem()
                        {
                            Name = "Harpoon IPA"
                        },
                        new MenuItem()
                        {
                            Name = "Stone Delicious IPA"
                        },
                        new MenuItem()
                        {
                            Name = "Golden Road Brewing Mango Cart"
                        },
                        new MenuItem()
                        {
                            Name = "Amstel Light"
                        },
                        new MenuItem()
                        {
                            Name = "Blue Moon Light Sky Wheat Beer",
                        },
                        new MenuItem()
                        {
                            Name = "Ballast Point Sculpin IPA"
                        },
                        new MenuItem()
                        {
                            Name = "Schöfferhofer Grapefruit Hefeweizen"
                        },
                        new MenuItem()
                        {
                            Name = "Natural Ice"
                        },
                        new MenuItem()
                        {
                            Name = "Sloop Brewing Juice Bomb IPA"
                        },
                        new MenuItem()
                        {
                            Name = "New Holland Dragon’s Milk Bourbon Barrel Stout"
                        },
                        new MenuItem()
                        {
                            Name = "Yuengling Light Lager"
                        },
                        new MenuItem()
                        {
                            Name = "New Belgium Rotating Seasonal, Accumulation White IPA"
                        },
                        new MenuItem()
                        {
                            Name = "Odell 90 Shilling Ale"
                        },
                        new MenuItem()
                        {
                            Name = "Brooklyn Lager"
                        },
                        new MenuItem()
                        {
                            Name = "Dogfish Head Slightly Mighty"
                        },
                        new MenuItem()
                        {
                            Name = "New Belgium Voodoo Ranger Rotating IPA Series"
                        },
                        new MenuItem()
                        {
                            Name = "Guinness Baltimore Blonde"
                        },
                        new MenuItem()
                        {
                            Name = "Night Shift Nite Lite Craft Light Lager"
                        },
                        new MenuItem()
                        {
                            Name = "Beck’s"
                        },
                        new MenuItem()
                        {
                            Name = "Maine Beer Company Lunch"
                        },
                        new MenuItem()
                        {
                            Name = "Dogfish Head 60 Minute IPA"
                        },
                        new MenuItem()
                        {
                            Name = "Station 26 Juicy Banger IPA"
                        },
                        new MenuItem()
                        {
                            Name = "Lagunitas Super Cluster IPA"
                        },
                        new MenuItem()
                        {
                            Name = "Sierra Nevada Torpedo Extra IPA"
                        },
                        new MenuItem()
                        {
                            Name = "Odell IPA"
                        },
                        new MenuItem()
                        {
                            Name = "Weihenstaphaner Hefe Weissbier"
                        },
                        new MenuItem()
                        {
                            Name = "Revolver Brewing Blood and Honey"
                        },
                        new MenuItem()
                        {
                            Name = "Firestone Walker Mind Haze"
                        },
                        new MenuItem()
                        {
                            Name = "Firestone Walker 805"
                        },
                        new MenuItem()
                        {
                            Name = "Stone IPA"
                        },
                        new MenuItem()
                        {
                            Name = "Blue Moon Mango Wheat Beer"
                        },
                        new MenuItem()
                        {
                            Name = "LandShark Lager"
                        },
                        new MenuItem()
                        {
                            Name = "Dry Dock Brewing Apricot Blonde"
                        },
                    }
                },
                new MenuCategory()
                {
                    Name = "Wine",
                    Items = new List<MenuItem>()
                    {
                        new MenuItem()
                        {
                            // The only wine item with options. Every other wine sets just a Name,
                            // so each of those flattens to a single Item carrying MenuItem's unset
                            // Price.
                            Name = "Dominus Estate Napa Valley",
                            Options = new List<MenuItemOption>()
                            {
                                new MenuItemOption()
                                {
                                    // Option prices are 22.00, 85.00 and 450.00. After the bare
                                    // item entry, flattening produces the item name followed by
                                    // Glass, Bottle and Box, each at its own price.
                                    Name = "Glass",
                                    Price = 22.00m,
                                },
                                new MenuItemOption()
                                {
                                    Name = "Bottle",
                                    Price = 85.00m,
                                },
                                new MenuItemOption()
                                {
                                    Name = "Box",
                                    Price = 450.00m,
                                }
                            }
                        },
                        new MenuItem()
                        {
                            Name = "Château Pichon Longueville Lalande Pauillac"
                        },
                        new MenuItem()
                        {
                            Name = "Heitz Cabernet Sauvignon Oakville Martha's Vineyard"
                        },
                        new MenuItem()
                        {
                            Name = "Merum Priorati Priorat Destí"
                        },
                        new MenuItem()
                        {
                            Name = "Le Chiuse Brunello di Montalcino"
                        },
                        new MenuItem()
                        {
                            Name = "Louis Latour Corton-Charlemagne"
                        },
                        new MenuItem()
                        {
                            Name = "Château Léoville Poyferré St.-Julien"
                        },
                        new MenuItem()
                        {
                            Name = "Cavallotto Barolo Bricco Boschis"
                        },
                        new MenuItem()
                        {
                            Name = "Salvestrin Cabernet Sauvignon St. Helena Dr. Crane Vineyard"
                        },
                        new MenuItem()
                        {
                            Name = "Château de Nalys Châteauneuf-du-Pape"
                        },
                        new MenuItem()
                        {
                            Name = "Aubert Chardonnay Russian River Valley Eastside"
                        },
                        new MenuItem()
                        {
                            Name = "Poggio Landi Brunello di Montalcino"
                        },
                        new MenuItem()
                        {
                            Name = "Château Carbonnieux Pessac-Léognan White"
                        },
                        new MenuItem()
                        {
                            Name = "Alexana Pinot Noir Dundee Hills Revana Vineyard"
                        },
                        new MenuItem()
                        {
                            Name = "Giuseppe Nada Barbaresco Casot"
                        },
                        new MenuItem()
                        {
                            Name = "Calcareous Syrah Paso Robles Devil's Canyon"
                        },
                        new MenuItem()
                        {
                            Name = "Talenti Brunello di Montalcino"
                        },
                        new MenuItem()
                        {
                            Name = "Burn Cottage Pinot Noir Central Otago Burn Cottage Vineyard"
                        },
                        new MenuItem()
                        {
                            Name = "Cayuse Syrah Walla Walla Valley Cailloux Vineyard"
                        },
                        new MenuItem()
                        {
                            Name = "Badia a Coltibuono Chianti Classico"
                        },
                        new MenuItem()
                        {
                            Name = "Luca Malbec Uco Valley Old Vine"
                        },
                        new MenuItem()
                        {
                            Name = "Arterberry Maresh Pinot Noir Dundee Hills Old Vines"
                        },
                        new MenuItem()
                        {
                            Name = "John Duval Shiraz Barossa Entity"
                        },
                        new MenuItem()
                        {
                            Name = "Ridge Geyserville Alexander Valley"
                        },
                        new MenuItem()
                        {
                            Name = "Wittmann Riesling Trocken Rheinhessen Westhofener"
                        },
                        new MenuItem()
                        {
                            Name = "Salcheto Vino Nobile di Montepulciano Riserva"
                        },
                        new MenuItem()
                        {
                            Name = "Evening Land Chardonnay Eola-Amity Hills Seven Springs"
                        },
                        new MenuItem()
                        {
                            Name = "Three Sticks Pinot Noir Sonoma Coast Price Family Estates"
                        },
                        new MenuItem()
                        {
                            Name = "Sparkman Cabernet Sauvignon Columbia Valley Holler"
                        },
                        new MenuItem()
                        {
                            Name = "Cantina del Pino Barbaresco"
                        },
                        new MenuItem()
                        {
                            Name = "Filipa Pato Bairrada White Nossa Calcário"
                        },
                        new MenuItem()
                        {
                            Name = "Massican Sauvignon Blanc Napa Valley"
                        },
                        new MenuItem()
                        {
                            Name = "Ant Moore Sauvignon Blanc Marlborough Estate Series"
                        },
                        new MenuItem()
                        {
                            Name = "Zena Crown Vineyard Pinot Noir Eola-Amity Hills Slope"
                        },
                        new MenuItem()
                        {
                            Name = "Château de Vaudieu Châteauneuf-du-Pape"
                        },
                        new MenuItem()
                        {
                            Name = "Bodegas Beronia Rioja Gran Reserva"
                        },
                        new MenuItem()
                        {
                            Name = "Rochioli Pinot Noir Russian River Valley"
                        },
                        new MenuItem()
                        {
                            Name = "Pio Cesare Barbera d'Alba"
                        },
                        new MenuItem()
                        {
                            Name = "Vermillion Sierra Foothills-Sonoma County"
                        },
                        new MenuItem()
                        {
                            Name = "Mauro Molino Barolo"
                        },
                        new MenuItem()
                        {
                            Name = "Rapaura Springs Sauvignon Blanc Marlborough Classic"
                        },
                        new MenuItem()
                        {
                            Name = "Chateau Ste. Michelle-Dr. Loosen Riesling Columbia Valley Eroica"
                        },
                        new MenuItem()
                        {
                            Name = "Carol Shelton Zinfandel Mendocino County Wild Thing Old Vine"
                        },
                        new MenuItem()
                        {
                            Name = "Tenute Sella & Mosca Cannonau di Sardegna Riserva"
                        },
                        new MenuItem()
                        {
                            Name = "Quinta do Noval Vintage Port"
                        },
                        new MenuItem()
                        {
                            Name = "Rocca di Montegrossi Chianti Classico San Marcellino Gran Selezione"
                        },
                        new MenuItem()
                        {
                            Name = "MacDonald Cabernet Sauvignon Oakville"
                        },
                        new MenuItem()
                        {
                            Name = "Domaine de Villaine Bouzeron"
                        },
                        new MenuItem()
                        {
                            Name = "Hickinbotham Shiraz McLaren Vale Brooks Road"
                        },
                        new MenuItem()
                        {
                            Name = "Schloss Gobelsburg Riesling Kamptal Schlosskellerei"
                        },
                        new MenuItem()
                        {
                            Name = "Alois Lageder Pinot Grigio Vigneti delle Dolomiti Terra Alpina"
                        },
                        new MenuItem()
                        {
                            Name = "Snowden Cabernet Sauvignon Napa Valley Brothers Vineyard"
                        },
                        new MenuItem()
                        {
                            Name = "Clos de los Siete Uco Valley"
                        },
                        new MenuItem()
                        {
                            Name = "Schloss Lieser Riesling Kabinett Mosel Juffer"
                        },
                        new MenuItem()
                        {
                            Name = "Philippe Viallet Vin de Savoie"
                        },
                        new MenuItem()
                        {
                            Name = "Tedeschi Amarone della Valpolicella Marne 180"
                        },
                        new MenuItem()
                        {
                            Name = "Bodegas Pazo de Barrantes Albariño Rias Baixas"
                        },
                        new MenuItem()
                        {
                            Name = "Chehalem Chardonnay Willamette Valley Inox Unoaked"
                        },
                        new MenuItem()
                        {
                            Name = "Monte del Frà Custoza Superiore Cà del Magro"
                        },
                        new MenuItem()
                        {
                            Name = "Force Majeure Syrah Red Mountain"
                        },
                        new MenuItem()
                        {
                            Name = "Ben Haines Syrah Grampians"
                        },
                        new MenuItem()
                        {
                            Name = "Stéphane Ogier Côtes du Rhône Le Temps Est Venu"
                        },
                        new MenuItem()
                        {
                            Name = "G.B.Burlotto Barolo Monvigliero"
                        },
                        new MenuItem()
                        {
                            Name = "Concha y Toro Syrah Buin Gravas del Maipo"
                        },
                        new MenuItem()
                        {
                            Name = "Bodegas Ateca Garnacha Calatayud Atteca Armas Old Vines"
                        },
                        new MenuItem()
                        {
                            Name = "De Martino Cabernet Sauvignon Maipo Valley Legado Reserva"
                        },
                        new MenuItem()
                        {
                            Name = "Bastianich Friulano Friuli Colli Orientali Vini Orsone"
                        },
                        new MenuItem()
                        {
                            Name = "Etxaniz Txakolina Getariako Txakolina Rosado Txomin Etxaniz"
                        },
                        new MenuItem()
                        {
                            Name = "Domaine du Clos du Fief Juliénas Tradition"
                        },
                        new MenuItem()
                        {
                            Name = "Domaine Chandon Brut Rosé California"
                        },
                        new MenuItem()
                        {
                            Name = "Feudo Montoni Nero d'Avola Sicilia Lagnusa"
                        },
                        new MenuItem()
                        {
                            Name = "Rivers - Marie Cabernet Sauvignon St.Helena Panek Vineyard"
                        },
                        new MenuItem()
                        {
                            Name = "55 Malbec Cabernet Sauvignon Paraje Altamira Zaha Toko Vineyard"
                        },
                        new MenuItem()
                        {
                            Name = "Thompson Estate Cabernet Sauvignon Margaret River Four Chambers"
                        },
                        new MenuItem()
                        {
                            Name = "Salvatore Molettieri Taurasi Vigna Cinque Querce"
                        },
                        new MenuItem()
                        {
                            Name = "Louis Roederer Brut Champagne Collection 242"
                        },
                        new MenuItem()
                        {
                            Name = "Marcassin Pinot Noir Sonoma Coast Marcassin Vineyard"
                        },
                        new MenuItem()
                        {
                            Name = "Bodega Matarromera Ribera del Duero Crianza"
                        },
                        new MenuItem()
                        {
                            Name = "Saxon Brown Chardonnay Sonoma Coast Durell Vineyard"
                        },
                        new MenuItem()
                        {
                            Name = "Alta Vista Atemporal Albaneve Vineyard Uco Valley"
                        },
                        new MenuItem()
                        {
                            Name = "Brandlin Cabernet Sauvignon Mount Veeder"
                        },
                        new MenuItem()
                        {
                            Name = "Masottina Extra Dry Conegliano Valdobbiadene Prosecco Superiore RDO Rive di Ogliano"
                        },
                        new MenuItem()
                        {
                            Name = "Graeme & Julie Bott St.-Joseph White"
                        },
                        new MenuItem()
                        {
                            Name = "Chalk Hill Chardonnay Sonoma Coast"
                        },
                        new MenuItem()
                        {
                            Name = "Louis Jadot Beaune Clos des Ursules Domaine des Héritiers"
                        },
                        new MenuItem()
                        {
                            Name = "Boundary Breaks Riesling Finger Lakes Dry No. 239"
                        },
                        new MenuItem()
                        {
                            Name = "Château Pradeaux Côtes de Provence Rosé"
                        },
                        new MenuItem()
                        {
                            Name = "Kinsman Eades Cabernet Sauvignon Calistoga La Voleuse du Chagrin"
                        },
                        new MenuItem()
                        {
                            Name = "Luis Seabra Douro Xisto Ilimitado"
                        },
                        new MenuItem()
                        {
                            Name = "Graci Etna"
                        },
                        new MenuItem()
                        {
                            Name = "Bodegas Emilio Moro Godello Bierzo El Zarzal"
                        },
                        new MenuItem()
                        {
                            Name = "De Wetshof Chardonnay Robertson Bon Vallon"
                        },
                        new MenuItem()
                        {
                            Name = "Guido Berlucchi Brut Rosé Franciacorta '61"
                        },
                        new MenuItem()
                        {
                            Name = "Château Berliquet St.- Emilion"
                        },
                        new MenuItem()
                        {
                            Name = "Colli di Lapio Fiano di Avellino"
                        },
                        new MenuItem()
                        {
                            Name = "Detert Cabernet Franc Oakville"
                        },
                        new MenuItem()
                        {
                            Name = "Domaine Guiberteau Saumur White"
                        },
                        new MenuItem()
                        {
                            Name = "Faust Cabernet Sauvignon Coombsville The Pact"
                        },
                        new MenuItem()
                        {
                            Name = "Krug Brut Champagne"
                        },
                        new MenuItem()
                        {
                            Name = "Kamen Cabernet Sauvignon Moon Mountain District Lava Block"
                        },
                    }
                },
                new MenuCategory()
                {
                    Name = "Cocktails",
                    Items = new List<MenuItem>()
                    {
                        new MenuItem()
                        {
                            // Cocktails are priced directly at 14.99 each. The collection
                            // initializer ends with a trailing comma, which C# accepts, so another
                            // item can be appended without touching the line above.
                            Name = "Bahama Breeze",
                            Price = 14.99m
                        },
                        new MenuItem()
                        {
                            Name = "Tropical Sunset",
                            Price = 14.99m
                        },
                        new MenuItem()
                        {
                            Name = "Old Fashioned",
                            Price = 14.99m
                        },
                    }
                },
                new MenuCategory()
                {
                    Name = "Shots",
                    Items = new List<MenuItem>()
                    {
                        new MenuItem()
                        {
                            // Two shots at 7.99 and 6.99. Each becomes one Item with its price
                            // unchanged.
                            Name = "Apple Pie",
                            Price = 7.99m
                        },
                        new MenuItem()
                        {
                            Name = "B-52",
                            Price = 6.99m
                        },
                    }
                },
                new MenuCategory()
                {
                    Name = "Category 2",
                    Items = new List<MenuItem>()
                    {
                        new MenuItem()
                        {
                            // Categories numbered 2 through 8 each hold one directly priced item
                            // at 7.99. Together they add seven categories to this menu and seven
                            // Items to the flattened list.
                            Name = "Item A",
                            Price = 7.99m
                        },
                    }
                },
                new MenuCategory()
                {
                    Name = "Category 3",
                    Items = new List<MenuItem>()
                    {
                        new MenuItem()
                        {
                            // Same shape as the category above: one category, one item at 7.99, no
                            // options.
                            Name = "Item B",
                            Price = 7.99m
                        },
                    }
                },
                new MenuCategory()
                {
                    Name = "Category 4",
                    Items = new List<MenuItem>()
                    {
                        new MenuItem()
                        {
                            // One item at 7.99. It is flattened immediately after the previous
                            // numbered category's item.
                            Name = "Item C",
                            Price = 7.99m
                        },
                    }
                },
                new MenuCategory()
                {
                    Name = "Category 5",
                    Items = new List<MenuItem>()
                    {
                        new MenuItem()
                        {
                            // One item at 7.99 with no options, giving one Item.
                            Name = "Item D",
                            Price = 7.99m
                        },
                    }
                },
                new MenuCategory()
                {
                    Name = "Category 6",
                    Items = new List<MenuItem>()
                    {
                        new MenuItem()
                        {
                            // One item at 7.99, giving one Item.
                            Name = "Item E",
                            Price = 7.99m
                        },
                    }
                },
                new MenuCategory()
                {
                    Name = "Category 7",
                    Items = new List<MenuItem>()
                    {
                        new MenuItem()
                        {
                            // One item at 7.99, giving one Item.
                            Name = "Item F",
                            Price = 7.99m
                        },
                    }
                },
                new MenuCategory()
                {
                    Name = "Category 8",
                    Items = new List<MenuItem>()
                    {
                        new MenuItem()
                        {
                            // The last numbered category and the last category of the third menu.
                            // Its single 7.99 item is the final Item this menu contributes before
                            // the fourth menu's entries begin.
                            Name = "Item G",
                            Price = 7.99m
                        },
                    }
                },
            }
    
        });
        // Fourth menu: three categories holding four items, all priced directly at 1.99 or 2.99.
        // It reuses names from the third menu, so its Items sit after all of that menu's entries
        // in _items and can share Names with them.
        _menus.Add(new Menu()
        {
            Name = "Happy Hour",
            Categories = new()
            {
                new MenuCategory()
                {
                    // This category name is already used in the third menu. Each category belongs
                    // to its own Menu object, so the repeat creates a separate category rather
                    // than merging into the earlier one.
                    Name = "Beer",
                    Items = new List<MenuItem>()
                    {
                        new MenuItem()
                        {
                            // Priced directly at 1.99, giving one Item.
                            Name = "Bud",
                            Price = 1.99m
                        },
                    }
                },
                new MenuCategory()
                {
                    Name = "Cocktails",
                    Items = new List<MenuItem>()
                    {
                        new MenuItem()
                        {
                            // Two items at 1.99 each. Their names go into the flattened Items
                            // exactly as written, character for character.
                            Name = "Item 1",
                            Price = 1.99m,
                        },
                        new MenuItem()
                        {
                            Name = "ITem 2",
                            Price = 1.99m
                        },
                    }
                },
                new MenuCategory()
                {
                    Name = "Food",
                    Items = new List<MenuItem>()
                    {
                        new MenuItem()
                        {
                            // Same name as the unpriced appetizer in the third menu, but priced
                            // here at 2.99. Each becomes its own Item, and nothing in this method
                            // relates the two.
                            Name = "Nachos",
                            Price = 2.99m
                        }
                    }
                },
            }
    
        });
        // Runs only after all four menus are in _menus and before flattening starts. The loop
        // below reads item.ItemId and option.ItemId, so the Ids present after this call are the
        // ones assigned to Item.Id. Moving the call below the loop would leave the flattened Items
        // with only the Ids set by the initializers or MenuItem defaults.
        PopulateMenuIds();
    
    
        // One Guid is drawn per AddMenus call, not per menu or item, so every Item added below
        // shares this CourseId across all four menus. A second call would draw a new Guid, and
        // that value would be the only field separating the two runs' otherwise matching Items.
        var courseId = Guid.NewGuid();
        // Walks _menus as a whole, not just the four menus added above. Any Menu already in the
        // list before this call is therefore flattened again here under the new CourseId.
        foreach (var menu in _menus)
        {
            // Categories are visited in initializer order, and nothing in this method reorders the
            // lists. The flattened Items therefore follow menu, category, item, option order
            // exactly.
            foreach (var category in menu.Categories)
            {
                // Each MenuItem is visited once for the category that holds it. Items are separate
                // objects even when their names repeat across categories or menus, so repeated
                // names yield repeated Items.
                foreach (var item in category.Items)
                {
                    // The item's own entry is added before its options, whether or not it has a
                    // Price. For an option-priced item, this bare entry takes MenuItem's unset
                    // Price, since the initializers above give those items none. Worked example: a
                    // directly priced item at 7.99 becomes one Item with Price 7.99, the shared
                    // CourseId, its own Name, and its ItemId as Id.
                    _items.Add(new Item()
                    {
                        CourseId = courseId,
                        Id = item.ItemId,
                        Price = item.Price,
                        Name = item.Name,
                    });
                    // Iterates Options for every item, including the many items built without an
                    // Options initializer. It therefore depends on MenuItem supplying a non-null
                    // Options when none is given, and an item whose list is empty adds nothing
                    // more here.
                    foreach (var option in item.Options)
                    {
                        // Each option becomes a separate Item. Its Name joins the parent Name and
                        // the option Name with one space, and its Price is the option's own, not
                        // the item's. Worked example: an item with options Glass 22.00, Bottle
                        // 85.00 and Box 450.00 adds three Items after its bare entry, named with
                        // those suffixes and carrying those prices, all under the same CourseId.
                        _items.Add(new Item()
                        {
                            CourseId = courseId,
                            Id = option.ItemId,
                            Price = option.Price,
                            Name = $"{item.Name} {option.Name}",
                        });
                    }
                }
            }
        }
    }
    #endregion
}
