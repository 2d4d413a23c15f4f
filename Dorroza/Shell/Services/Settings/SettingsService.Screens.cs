/*
 * Builds the built-in screen layouts as in-memory data. AddScreens appends Panel objects, each
 * holding positioned controls, to _panels, and appends Screen objects to _screens. Each screen
 * points at its panels only by the Guids in PanelIds. Nine of the ten screens are 1366 by 768. The
 * handheld screen is 720 by 1280 and stacks a menu panel above a button bar whose buttons name
 * functions and carry parameter objects, including panel Guids. Button rows are spaced with the
 * shared _buttonWidth, _buttonHeight and _buttonMargin fields. AddScreens ends by calling
 * AddLimitedServiceButtonsToScreens; AddLimitedServiceButtonsToScreensSingle adds an item button
 * to the limited-service panel, so that panel must already be in _panels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorroza.Shell.TemporarySettings;
using Dorroza.Shell.TemporarySettings.PanelControls;
using Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;
using Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;


namespace Dorroza.Shell.Services.Settings
{
    public partial class SettingsService : ISettingsService
    {
        /// <summary>
        /// Fills _panels and _screens in pairs, adding each panel before the screen that lists it.
        /// Screen Ids come from TemporarySettingsIds, but panel Ids are written out here as Guid
        /// strings and repeated in PanelIds and in button parameters. A panel Id and every entry
        /// that repeats it must therefore be changed together. Nothing here checks for existing
        /// entries before adding, so a second run would add another copy of every panel and screen
        /// with the same Ids.
        /// </summary>
        private void AddScreens()
        {
            // The full-service panel covers the whole 1366 by 768 screen and splits it into two
            // navigators side by side.
            _panels.Add(new Panel()
            {
                Id = new Guid("b4f2b95a-11bc-11ed-861d-0242ac120002"),
                Top = 0,
                Left = 0,
                Width = 1366,
                Height = 768,
                Name = "Full Service Panel",

                 
                Controls = new List<PanelControl>
                {
                    new PartyNavigator()
                    {
                        // The party navigator spans 6 to 406 horizontally. The menu navigator
                        // starts at 412, which leaves a 6-unit gap, and ends at 412 + 948 = 1360,
                        // which leaves the same 6 units before the 1366 edge. Both run from 6 down
                        // to 6 + 756 = 762, which leaves 6 units at the bottom of the 768 height.
                        Top = 6,
                        Left = 6,
                        Width = 400,
                        Height = 756
                    },
                    new MenuNavigator()
                    {
                        Top = 6,
                        Left = 412,
                        Width = 948,
                        Height = 756
                    }
                }
            });

            // The PanelIds entry repeats the full-service panel's Guid, so this screen shows that
            // one panel.
            _screens.Add(new Screen() {
                Id = TemporarySettingsIds.FullServiceScreen,
                Name = "Full Service",
                Height = 768,
                Width = 1366,
                PanelIds = new List<Guid>
                {
                    new Guid("b4f2b95a-11bc-11ed-861d-0242ac120002")
                }
            });

            // The handheld menu panel fills the top 1070 units of the 720-wide handheld screen.
            // The nav bar panel added below starts at 1072.
            _panels.Add(
             new Panel()
             {
                 Id = new Guid("95016066-314b-11ed-a261-0242ac120002"),
                 Top = 0,
                 Left = 0,
                 Width = 720,
                 Height = 1070,
                 Name = "Handheld Menu Panel",


                 Controls = new List<PanelControl>
                {
                    new MenuNavigator()
                    {
                        // The margins work out as 6 + 708 + 6 = 720 across the panel width, and 6
                        // + 1060 = 1066 stays inside the 1070 height. The category rows and the
                        // category and item button sizes are set only here. The full-service
                        // navigator leaves them unset, so only this navigator gets three rows of
                        // 130 by 80 buttons.
                        Top = 6,
                        Left = 6,
                        Width = 708,
                        Height = 1060,
                        CategoryRows = 3,
                        CategoryButtonHeight = 80,
                        CategoryButtonWidth = 130,
                        ItemButtonHeight = 80,
                        ItemButtonWidth = 130


                    }
                }
             });
            // The party navigator panel has the same position and size as the handheld menu panel,
            // but the handheld screen does not list it. In this code its Guid appears again only
            // in the CHECK button's AddPanelsToScreen parameters.
            _panels.Add(new Panel()
            {
                Id = new Guid("b92c70f2-1e3b-11ed-861d-0242ac120002"),
                Top = 0,
                Left = 0,
                Width = 720,
                Height = 1070,
                Name = "Handheld PartyNav Panel",

                Controls = new List<PanelControl>
                {
                    new PartyNavigator()
                    {
                        // Uses the same 6-unit inset as the handheld menu navigator: 708 wide and
                        // 1060 tall inside the 720 by 1070 panel.
                        Top = 6,
                        Left = 6,
                        Width = 708,
                        Height = 1060
                    }
                }
            });
            // The nav bar sits at Top 1072, two units below the 1070-high panels. It is 208 tall,
            // so it ends at 1072 + 208 = 1280, the handheld screen's height.
            _panels.Add(new Panel()
            {
                Id = new Guid("b48601da-314b-11ed-a261-0242ac120002"),
                Top = 1072,
                Left = 0,
                Width = 720,
                Height = 208,
                Name = "Handheld NavBar Panel",

                Controls = new List<PanelControl>
                {
                    new Button()
                    {
                        // The first row has four 174-wide buttons at Left 6, 184, 362 and 540.
                        // That is a step of 178, leaving 4 units between buttons, and the last
                        // ends at 540 + 174 = 714, six units from the right edge. The second row
                        // starts at Top 90 (6 + 80 + 4) with buttons 233, 234 and 233 wide at 6,
                        // 243 and 481. It also ends at 714 across, and at 90 + 114 = 204 down,
                        // within the 208 height. Function names the action, and Parameters holds
                        // the matching parameter object.
                        Top = 6,
                        Left = 6,
                        Width = 174,
                        Height = 80,
                        Text = "SEND",
                        Color = darkColor,
                        Font = new FontProperties()
                        {
                            Color = "#FFFFFF"
                        },
                        Function = "SendOrder",
                        Parameters = new SendOrderParameters()
                    },
                    new Button()
                    {
                        Top = 6,
                        Left = 184,
                        Width = 174,
                        Height = 80,
                        Text = "",
                        Color = "#00c853ff",
                        Font = new FontProperties()
                        {
                            Color = "#FFFFFF"
                        },
                        Function = "Payment",
                        Parameters = new PaymentParameters()
                    },
                    new Button()
                    {
                        Top = 6,
                        Left = 362,
                        Width = 174,
                        Height = 80,
                        Text = "CLOSE",
                        Color = darkColor,
                        Font = new FontProperties()
                        {
                            Color = "#FFFFFF"
                        },
                        Function = "CloseOrder",
                        Parameters = new CloseOrderParameters()
                    },
                    new Button()
                    {
                        Top = 6,
                        Left = 540,
                        Width = 174,
                        Height = 80,
                        Text = "OTHER",
                        Color = darkColor,
                        Font = new FontProperties()
                        {
                            Color = "#FFFFFF"
                        }
                    },
                    new Button()
                    {
                        Top = 90,
                        Left = 6,
                        Width = 233,
                        Height = 114,
                        Text = "CHECK",
                        Color = darkColor,
                        Font = new FontProperties()
                        {
                            Color = "#FFFFFF"
                        },
                        Function = "AddPanelsToScreen",
                        Parameters = new AddPanelsToScreenParameters()
                        {
                            PanelIds  = new List<Guid>
                            {
                                new Guid("b92c70f2-1e3b-11ed-861d-0242ac120002")
                            }
                        }
                    },
                    new Button()
                    {
                        Top = 90,
                        Left = 243,
                        Width = 234,
                        Height = 114,
                        Text = "MENU",
                        Color = darkColor,
                        Font = new FontProperties()
                        {
                            Color = "#FFFFFF"
                        },
                        Function = "AddPanelsToScreen",
                        Parameters = new AddPanelsToScreenParameters()
                        {
                            PanelIds  = new List<Guid>
                            {
                                new Guid("95016066-314b-11ed-a261-0242ac120002")
                            }
                        }
                    },
                    new Button()
                    {
                        Top = 90,
                        Left = 481,
                        Width = 233,
                        Height = 114,
                        Text = "FUNCTIONS",
                        Color = darkColor,
                        Font = new FontProperties()
                        {
                            Color = "#FFFFFF"
                        },
                        Function = "AddPanelsToScreen",
                        Parameters = new AddPanelsToScreenParameters()
                        {
                            PanelIds  = new List<Guid>
                            {
                                new Guid("95016066-314b-11ed-a261-0242ac120002")
                            }
                        }
                    }
                }
            });

            // The handheld screen starts with the menu panel and the nav bar. Its 720 by 1280 size
            // matches the nav bar's right edge region and its bottom at 1280.
            _screens.Add(new Screen()
            {
                Id = TemporarySettingsIds.HandheldScreen,
                Name = "Handheld Ordering",
                Height = 1280,
                Width = 720,
                PanelIds = new List<Guid>
                {
                    new Guid("95016066-314b-11ed-a261-0242ac120002"),
                    new Guid("b48601da-314b-11ed-a261-0242ac120002")
                }
            });

            // The function panels below share one layout. A 300-wide label sits at Left 6 with a
            // clock directly beside it at 306 (6 + 300). Below them, a row of buttons sits at Top
            // 120, with column k placed at Left 6 + (_buttonWidth + _buttonMargin) * k. Changing
            // either shared field therefore moves every column on every one of these panels.
            _panels.Add(new Panel()
            {
                Id = new Guid("f9ef3480-11c0-11ed-861d-0242ac120002"),
                Top = 0,
                Left = 0,
                Width = 1366,
                Height = 768,
                Name = "My Functions Panel",
                Controls = new List<PanelControl>
                {
                    new Label()
                    {
                        // The Text is a percent-delimited token rather than literal wording. The
                        // label is 300 by 40 and ends exactly where the clock begins.
                        Top = 40,
                        Left = 6,
                        Width = 300,
                        Height = 40,
                        Text = "%CurrentEmployeeDisplayName%"
                    },

                    new Clock()
                    {
                        Top = 40,
                        Left = 306,
                        Width = 300,
                        Height = 40,
                    },

                    new Button()
                    {
                        Top = 120,
                        Left = 6,
                        Width = _buttonWidth,
                        Height = _buttonHeight,
                        Text = "CLOCKOUT"
                    },
                    new Button()
                    {
                        Top = 120,
                        Left = 6 + (_buttonWidth + _buttonMargin),
                        Width = _buttonWidth,
                        Height = _buttonHeight,
                        Text = "START BREAK"
                    },
                    new Button()
                    {
                        Top = 120,
                        Left = 6 + (_buttonWidth + _buttonMargin) * 2,
                        Width = _buttonWidth,
                        Height = _buttonHeight,
                        Text = "TIMECARD"
                    },
                    new Button()
                    {
                        Top = 120,
                        Left = 6 + (_buttonWidth + _buttonMargin) * 3,
                        Width = _buttonWidth,
                        Height = _buttonHeight,
                        Text = "ASSIGN DRAWER",
                        Color = darkColor,
                        Font = new FontProperties()
                        {
                            Color = "#FFFFFF"
                        },
                        Function = "AssignCashDrawer"
                    },
                    new Button()
                    {
                        Top = 120,
                        Left = 6 + (_buttonWidth + _buttonMargin) * 4,
                        Width = _buttonWidth,
                        Height = _buttonHeight,
                        Color = darkColor,
                        Font = new FontProperties()
                        {
                            Color = "#FFFFFF"
                        },
                        Text = "START BANK",
                        Function = "StartBank"
                    },
                    new Button()
                    {
                        Top = 120,
                        Left = 6 + (_buttonWidth + _buttonMargin) * 5,
                        Width = _buttonWidth,
                        Height = _buttonHeight,
                        Text = "CHECKOUT"
                    },
                    new Button()
                    {
                        Top = 120,
                        Left = 6 + (_buttonWidth + _buttonMargin) * 6,
                        Width = _buttonWidth,
                        Height = _buttonHeight,
                        Text = "TRANSFER PARTIES"
                    },
                    new Button()
                    {
                        Top = 184,
                        Left = 6 + (0 * (_buttonWidth + _buttonMargin)) ,
                        Width = _buttonWidth,
                        Height = _buttonHeight,
                        Text = "MY SALES"
                    }
                }
            }) ;
            // The My Functions screen lists only the function panel's Guid.
            _screens.Add(new Screen()
            {
                Id = TemporarySettingsIds.MyFunctionsScreen,
                Name = "My Functions",
                Height = 768,
                Width = 1366,
                PanelIds = new List<Guid>
                {
                    new Guid("f9ef3480-11c0-11ed-861d-0242ac120002")
                }
            });
            // Advanced Functions uses the same label, clock and button grid as My Functions, with
            // a business-date token in the label instead of the employee token.
            _panels.Add(new Panel()
            {
                Id = new Guid("8c48f382-11c3-11ed-861d-0242ac120002"),
                Top = 0,
                Left = 0,
                Width = 1366,
                Height = 768,
                Name = "Advanced Functions",
                Controls = new List<PanelControl>
                {
                    new Label()
                    {
                        // This is the same 300 by 40 label slot at Left 6 as on My Functions; 6 +
                        // 300 = 306 is where the clock starts.
                        Top = 40,
                        Left = 6,
                        Width = 300,
                        Height = 40,
                        Text = "%CurrentBusinessDate%"
                    },

                    new Clock()
                    {
                        Top = 40,
                        Left = 306,
                        Width = 300,
                        Height = 40,
                    },
                    new Button()
                    {
                        Top = 120,
                        Left = 6,
                        Width = _buttonWidth,
                        Height = _buttonHeight,
                        Text = "Edit Shifts"
                    },
                    new Button()
                    {
                        Top = 120,
                        Left = 6 + (_buttonWidth + _buttonMargin),
                        Width = _buttonWidth,
                        Height = _buttonHeight,
                        Text = "Manage Drawers"
                    },
                    new Button()
                    {
                        Top = 120,
                        Left = 6 + (_buttonWidth + _buttonMargin) * 2,
                        Width = _buttonWidth,
                        Height = _buttonHeight,
                        Text = "Manage Checkouts"
                    },
                    new Button()
                    {
                        Top = 120,
                        Left = 6 + (_buttonWidth + _buttonMargin) * 3,
                        Width = _buttonWidth,
                        Height = _buttonHeight,
                        Text = "Run End of Day"
                    },
                    new Button()
                    {
                        Top = 120,
                        Left = 6 + (_buttonWidth + _buttonMargin) * 4,
                        Width = _buttonWidth,
                        Height = _buttonHeight,
                        Color = darkColor,
                        Font = new FontProperties()
                        {
                            Color = "#FFFFFF"
                        },
                        Text = "Exit Application",
                        Function = "Exit",
                        Parameters = null,
                    },
                    new Button()
                    {
                        Top = 120,
                        Left = 6 + (_buttonWidth + _buttonMargin) * 5,
                        Width = _buttonWidth,
                        Height = _buttonHeight,
                        Text = "-"
                    }

                }
            }) ;
            // Points at the Advanced Functions panel by its Guid string, which must match the
            // panel Id above.
            _screens.Add(new Screen()
            {
                Id = TemporarySettingsIds.AdvancedFunctionsScreen,
                Name = "Advanced Functions",
                Height = 768,
                Width = 1366,
                PanelIds = new List<Guid>
                {
                    new Guid("8c48f382-11c3-11ed-861d-0242ac120002")
                }
            });
            // Reporting has no label. Its clock keeps the 306 column it has on the other function
            // panels, so the strip from 6 to 306 at that height stays empty.
            _panels.Add(new Panel()
            {
                Id = new Guid("a2190e9a-11c3-11ed-861d-0242ac120002"),
                Top = 0,
                Left = 0,
                Width = 1366,
                Height = 768,
                Name = "Reporting",
                Controls = new List<PanelControl>
                {
                    new Clock()
                    {
                        // The clock spans 306 to 606 across and 40 to 80 down, above the button
                        // row that starts at Top 120.
                        Top = 40,
                        Left = 306,
                        Width = 300,
                        Height = 40,
                    },
                    new Button()
                    {
                        Top = 120,
                        Left = 6,
                        Width = _buttonWidth,
                        Height = _buttonHeight,
                        Text = "SALES SUMMARY"
                    },
                    new Button()
                    {
                        Top = 120,
                        Left = 6 + (_buttonWidth + _buttonMargin),
                        Width = _buttonWidth,
                        Height = _buttonHeight,
                        Text = "HOURLY SALES & LABOR"
                    },
                    new Button()
                    {
                        Top = 120,
                        Left = 6 + (_buttonWidth + _buttonMargin) * 2,
                        Width = _buttonWidth,
                        Height = _buttonHeight,
                        Text = "ITEM SALES"
                    },
                    new Button()
                    {
                        Top = 120,
                        Left = 6 + (_buttonWidth + _buttonMargin) * 3,
                        Width = _buttonWidth,
                        Height = _buttonHeight,
                        Text = "-"
                    },
                    new Button()
                    {
                        Top = 120,
                        Left = 6 + (_buttonWidth + _buttonMargin) * 4,
                        Width = _buttonWidth,
                        Height = _buttonHeight,
                        Text = "-"
                    },
                    new Button()
                    {
                        Top = 120,
                        Left = 6 + (_buttonWidth + _buttonMargin) * 5,
                        Width = _buttonWidth,
                        Height = _buttonHeight,
                        Text = "-"
                    }
                }
            }) ;
            // The Reporting screen shows only the reporting panel.
            _screens.Add(new Screen()
            {
                Id = TemporarySettingsIds.ReportingScreen,
                Name = "Reporting",
                Height = 768,
                Width = 1366,
                PanelIds = new List<Guid>
                {
                    new Guid("a2190e9a-11c3-11ed-861d-0242ac120002")
                }
            });
            // The configuration panel repeats the reporting layout: a clock at 306 and six buttons
            // in the Top 120 row, in columns 0 through 5 of the shared formula.
            _panels.Add(new Panel()
            {
                Id = new Guid("adb25982-11c3-11ed-861d-0242ac120002"),
                Top = 0,
                Left = 0,
                Width = 1366,
                Height = 768,
                Name = "Confirguration",
                Controls = new List<PanelControl>
                {
                    new Clock()
                    {
                        // Uses the same clock slot as Reporting; the buttons below use the shared
                        // column formula with k running from 0 to 5.
                        Top = 40,
                        Left = 306,
                        Width = 300,
                        Height = 40,
                    },
                    new Button()
                    {
                        Top = 120,
                        Left = 6,
                        Width = _buttonWidth,
                        Height = _buttonHeight,
                        Text = "PRODUCTION ROUTING"
                    },
                    new Button()
                    {
                        Top = 120,
                        Left = 6 + (_buttonWidth + _buttonMargin),
                        Width = _buttonWidth,
                        Height = _buttonHeight,
                        Text = "CLOSE APPLICATION"
                    },
                    new Button()
                    {
                        Top = 120,
                        Left = 6 + (_buttonWidth + _buttonMargin) * 2,
                        Width = _buttonWidth,
                        Height = _buttonHeight,
                        Text = "SYSTEM INFORMATION"
                    },
                    new Button()
                    {
                        Top = 120,
                        Left = 6 + (_buttonWidth + _buttonMargin) * 3,
                        Width = _buttonWidth,
                        Height = _buttonHeight,
                        Text = "HELP"
                    },
                    new Button()
                    {
                        Top = 120,
                        Left = 6 + (_buttonWidth + _buttonMargin) * 4,
                        Width = _buttonWidth,
                        Height = _buttonHeight,
                        Text = "MANAGE ORDER CHANNELS"
                    },
                    new Button()
                    {
                        Top = 120,
                        Left = 6 + (_buttonWidth + _buttonMargin) * 5,
                        Width = _buttonWidth,
                        Height = _buttonHeight,
                        Text = "-"
                    }
                }
            }) ;
            // The screen Id comes from TemporarySettingsIds.ConfigurationScreen, and its PanelIds
            // entry must match the configuration panel's Guid above.
            _screens.Add(new Screen()
            {
                Id = TemporarySettingsIds.ConfigurationScreen,
                Name = "Confirguration",
                Height = 768,
                Width = 1366,
                PanelIds = new List<Guid>
                {
                    new Guid("adb25982-11c3-11ed-861d-0242ac120002")
                }
            });
            // The limited-service panel starts with just a party navigator on the left. Item
            // buttons are added to this panel's Controls later, once all screens exist, to the
            // right of the navigator.
            _panels.Add(new Panel()
            {
                Id = new Guid("d7526732-11c3-11ed-861d-0242ac120002"),
                Top = 0,
                Left = 0,
                Width = 1366,
                Height = 768,
                Name = "Limited Service",
                Controls = new List<PanelControl>
                {
                    new PartyNavigator()
                    {
                        // The navigator ends at 6 + 400 = 406 across. The item buttons added later
                        // start at Left 400 + _padding * 2.
                        Top = 6,
                        Left = 6,
                        Width = 400,
                        Height = 756
                    }
                }
            }) ; 
            // The Limited Service screen lists only this panel, so any buttons added to the
            // panel's Controls afterwards appear on this screen.
            _screens.Add(new Screen()
            {
                Id = TemporarySettingsIds.LimitedServiceScreen,
                Name = "Limited Service",
                Height = 768,
                Width = 1366,
                PanelIds = new List<Guid>
                {
                    new Guid("d7526732-11c3-11ed-861d-0242ac120002")
                }
            });
            // The table map and expediter panels each have their own Guid. Each screen lists the
            // Id of its own panel.
            _panels.Add(new Panel()
            {
                Id = new Guid("cb603c9c-11c3-11ed-861d-0242ac120002"),
                Top = 0,
                Left = 0,
                Width = 1366,
                Height = 768,
                Name = "Table Map",
                Controls = new List<PanelControl>
                {
                    new Button()
                    {
                        // A single button at the top-left 6-unit inset, sized by the shared button
                        // fields.
                        Top = 6,
                        Left = 6,
                        Width = _buttonWidth,
                        Height = _buttonHeight,
                        Text = "Table Map"
                    }
                }
            }) ;
            // The Table Map screen lists the table map panel's Guid.
            _screens.Add(new Screen()
            {
                Id = TemporarySettingsIds.TableMapScreen,
                Name = "Table Map",
                Height = 768,
                Width = 1366,
                PanelIds = new List<Guid>
                {
                    new Guid("cb603c9c-11c3-11ed-861d-0242ac120002")
                }
            });
            // The expediter panel has the same single-button layout as the table map panel; only
            // the button text differs.
            _panels.Add(new Panel()
            {
                Id = new Guid("e1c4f7a6-11c3-11ed-861d-0242ac120002"),
                Top = 0,
                Left = 0,
                Width = 1366,
                Height = 768,
                Name = "Table Map",
                Controls = new List<PanelControl>
                {
                    new Button()
                    {
                        // Uses the same Top 6, Left 6 slot and shared size as the table map
                        // button.
                        Top = 6,
                        Left = 6,
                        Width = _buttonWidth,
                        Height = _buttonHeight,
                        Text = "Expediter"
                    }
                }
            }) ;
            // The screen Id is ExpediterScreen from TemporarySettingsIds, and the screen shows the
            // expediter panel by its Guid.
            _screens.Add(new Screen()
            {
                Id = TemporarySettingsIds.ExpediterScreen,
                Name = "Table Map",
                Height = 768,
                Width = 1366,
                PanelIds = new List<Guid>
                {
                    new Guid("e1c4f7a6-11c3-11ed-861d-0242ac120002")
                }
            });
            // The production panel holds one production queue that fills the screen inside a
            // 6-unit border.
            _panels.Add(new Panel()
            {
                Id = new Guid("a3bdc4e8-11c8-11ed-861d-0242ac120002"),
                Top = 0,
                Left = 0,
                Width = 1366,
                Height = 768,
                Name = "Production",
                Controls = new List<PanelControl>
                {
                    new ProductionQueue()
                    {
                        // The border works out as 6 + 1354 + 6 = 1366 across and 6 + 756 + 6 = 768
                        // down.
                        Top = 6,
                        Left = 6,
                        Width = 1354,
                        Height = 756
                    }
                }
            }) ;
            // The Production screen lists only the production panel.
            _screens.Add(new Screen()
            {
                Id = TemporarySettingsIds.ProductionScreen,
                Name = "Production",
                Height = 768,
                Width = 1366,
                PanelIds = new List<Guid>
                {
                    new Guid("a3bdc4e8-11c8-11ed-861d-0242ac120002")
                }
            });
            // Called last, after every panel and screen has been added, so any panel it looks up
            // in _panels by Id is already present.
            AddLimitedServiceButtonsToScreens();
        }

        /// <summary>
        /// Adds at most one item button to the limited-service panel. It finds the panel by its
        /// Guid, keeps the items that have no ingredients, and adds a button for the first of them
        /// to the panel's Controls list. That button is wired to the OrderItem function with the
        /// item's Id. The panel must already be in _panels, so this has to run after AddScreens has
        /// added it.
        /// </summary>
        private void AddLimitedServiceButtonsToScreensSingle()
        {
            // Fixed item-button size. The width also sets the horizontal step, width +
            // _buttonMargin, between item buttons.
            int width = 130;
            int height = 60;
            // First throws InvalidOperationException if no panel has this Guid, so the
            // limited-service panel must already be in _panels. The variable holds that Panel, not
            // a Screen.
            var limitedServiceScreen = _panels.Where(i => i.Id == new Guid("d7526732-11c3-11ed-861d-0242ac120002")).First();
            // Keeps only items whose Ingredients sequence is empty, so items with ingredients get
            // no button. ToList fixes the result, so items[t] indexes a stable list.
            var items = GetItems().Where(i => i.Ingredients.Any() == false).ToList();
            // Column counter for button placement. It is post-incremented, so the first button is
            // placed in column 0.
            int index = 0;
            // The bound of 1 limits the loop to t = 0, so at most one button is added no matter
            // how many items qualify.
            for (int t = 0; t < 1; t++)
            {
                // Guards the index. With no items, Count - 1 is -1, and 0 > -1 stops the method
                // before items[0] is read.
                if (t > items.Count - 1)
                {
                    // Return ends the whole method. Nothing follows the loop, so it has the same
                    // effect as break here.
                    return;
                }
                // With index 0, the button lands at Top _padding and Left 400 + _padding * 2, to
                // the right of the 400-wide party navigator. A later column k would add k * (130 +
                // _buttonMargin) to that Left. The button's Text is the item's Name, and
                // OrderItemParameters carries the item's Id for the OrderItem function.
                limitedServiceScreen.Controls.Add(new Button()
                {
                    Top = _padding,
                    Left = 400 + _padding * 2 + ((index++) * (width + _buttonMargin)),
                    Width = width,
                    Height = height,
                    Color = darkColor,
                    Font = new FontProperties()
                    {
                        Color = "#FFFFFF"
                    },
                    Text = items[t].Name,
                    Function = "OrderItem",
                    Parameters = new OrderItemParameters()
                    {
                        ItemId = items[t].Id
                    }
                });
            }
        }
    }
}
