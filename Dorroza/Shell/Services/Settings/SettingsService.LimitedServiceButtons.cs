/*
 * Builds one fixed screen layout by appending Button, PartyQueue, Label and Clock controls to a
 * single panel from _panels, picked by a hard-coded panel Id. The row 0 item buttons and up to two
 * tender buttons in row 2 come from GetItems and GetTenders; every other button has a literal
 * caption, Function name and parameter object. Buttons sit on a grid of ten rows, 0 to 9, with at
 * most seven columns. Each button's position comes from the row and column counters together with
 * the _padding and _buttonMargin fields of the partial class. The queue, labels and clock at the
 * end use literal coordinates instead. Nothing is removed from the panel first, so a second call
 * adds a second copy of every control at the same positions.
 */
using System.Net.NetworkInformation;
using Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;
using Dorroza.Shell.TemporarySettings;
using Dorroza.Shell.TemporarySettings.PanelControls;
using Serilog;
using Dorroza.Shell.Constants;

namespace Dorroza.Shell.Services.Settings;

public partial class SettingsService : ISettingsService
{
  /// <summary>
  /// Takes no input and returns nothing; its only effect is on the chosen panel's Controls
  /// collection. _panels must already contain the panel with the Id used below, or First throws
  /// before any control is added. The colour fields darkColor, infoColor, tertiaryColor,
  /// primaryColor and errorColor are read here but set elsewhere in the partial class.
  /// </summary>
  private void AddLimitedServiceButtonsToScreens()
  {
    // Every grid button shares this 60 by 130 size. The row step is buttonHeight + _buttonMargin
    // and the column step is buttonWidth + _buttonMargin, so changing either value moves every
    // grid button. It does not move the literal-positioned queue, labels and clock at the end.
    var buttonHeight = 60;
    var buttonWidth = 130;

    // Where followed by First takes the earliest panel in _panels with this Id. If no panel
    // matches, First throws InvalidOperationException. If several match, only the earliest one
    // receives the controls.
    var panel = _panels.Where(i => i.Id == new Guid("d7526732-11c3-11ed-861d-0242ac120002")).First();

    //// Dynamically Add Items
    var items = GetItems();
    // Only items whose Ingredients collection is empty qualify for row 0. ToList keeps them in the
    // order GetItems returned, so the loop below uses the first seven of that order. For example,
    // if GetItems yields five items and two have ingredients, three item buttons are made.
    var standardItems = items.Where(i => !i.Ingredients.Any()).ToList();

    // A button sits at Top = _padding + row * (60 + _buttonMargin) and Left = 400 + 2 * _padding
    // + column * (130 + _buttonMargin).
    // For example, with _padding 10 and _buttonMargin 4, row 2 column 3 is at Top 138 and Left
    // 822.
    var row = 0;
    // column is post-incremented inside each Left expression, so a button uses the current column
    // and the next button lands one slot to the right. Each row block resets column to 0; leaving
    // out a reset would push that whole row to the right.
    var column = 0;
    
    // Row 0 holds at most seven item buttons. Its Top is _padding, which matches the row formula
    // with row = 0.
    for (int i = 0; i < 7; i++)
    {
      // Stops once i reaches standardItems.Count, so fewer than seven qualifying items leave the
      // rest of row 0 empty. An empty list gives Count - 1 = -1, so the first pass breaks and no
      // item button is added.
      if(i > standardItems.Count - 1)
      {
        break;
      }
      
      // Each item button shows the item's Name and passes the item's Id as
      // OrderItemParameters.ItemId under Function OrderItem. It has white text on darkColor. Row 0
      // sets Top to _padding directly, which equals the row formula with row 0.
      panel.Controls.Add(new Button
      {
        Top = _padding,
        Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
        Width = buttonWidth,
        Height = buttonHeight,
        Color = darkColor,
        Font = new FontProperties { Color = "#FFFFFF" },
        Text = standardItems[i].Name,
        Function = "OrderItem",
        Parameters = new OrderItemParameters { ItemId = standardItems[i].Id }
      });
    }
    
    // Row 1 holds seven fixed buttons in columns 0 to 6: the hamburger item, four DynamicModifer
    // buttons, the hamburger surcharge and OrderItemBySKU. Its Top does not depend on how many
    // item buttons row 0 received.
    row = 1;
    column = 0;
    
    // Dynamically add special items
    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Color = darkColor,
      Font = new FontProperties { Color = "#FFFFFF" },
      Text = "Hamburger",
      Function = "OrderItem",
      Parameters = new OrderItemParameters { ItemId = TemporarySettingsIds.HamburgerItem }
    });
    
    // The four DynamicModifer buttons differ only in DynamicModifierParameters.Position, 1 to 4,
    // and take columns 1 to 4 in that order. They set infoColor but no Font, unlike the dark
    // buttons around them.
    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Text = "DynamicModifer",
      Color = infoColor,
      Function = "DynamicModifer",
      Parameters = new DynamicModifierParameters { Position = 1 }
    });
    
     panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Text = "DynamicModifer",
      Color = infoColor,
      Function = "DynamicModifer",
      Parameters = new DynamicModifierParameters { Position = 2 }
    });
    
    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Text = "DynamicModifer",
      Color = infoColor,
      Function = "DynamicModifer",
      Parameters = new DynamicModifierParameters { Position = 3 }
    });
    
    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Text = "DynamicModifer",
      Color = infoColor,
      Function = "DynamicModifer",
      Parameters = new DynamicModifierParameters { Position = 4 }
    });
    
    //// Hamburger Surcharge Button
    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Color = darkColor, 
      Font = new FontProperties { Color = "#FFFFFF" },
      Text = "Hamburger Surcharge",
      Function = "Surcharge",
      Parameters = new SurchargeParameters
      {
        SurchargeId = TemporarySettingsIds.HamburgerSurcharge
      }
    });
    
    // OrderItemBySKU gets only a Function name and no Parameters object. It fills column 6, the
    // last slot of row 1; with the example values above, its Left is 420 + 6 * 134 = 1224.
    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Color = errorColor,
      Font = new FontProperties { Color = "#FFFFFF" },
      Text = "OrderItemBySKU",
      Function = "OrderItemBySKU"
    });

    // Row 2 starts with two OrderModifier buttons that carry fixed item ids from
    // TemporarySettingsIds in columns 0 and 1. Two ModifierCode buttons follow, then the tender
    // buttons after a one-column gap.
    row = 2;
    column = 0;
    
    /// Modifiers
    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Text = "Onions",
      Color = tertiaryColor,
      Function = "OrderModifier",
      Parameters = new OrderModifierParameters
      {
        ItemId = TemporarySettingsIds.OnionsItem
      }
    });
    
    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Text = "Tomatos",
      Color = tertiaryColor,
      Function = "OrderModifier",
      Parameters = new OrderModifierParameters
      {
        ItemId = TemporarySettingsIds.TomatosItem
      }
    });

    // No and Extra share Function ModifierCode and differ only in the fixed ModifierCodeId each
    // carries. They take columns 2 and 3.
    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Text = "No",
      Color = darkColor,
      Font = new FontProperties { Color = "#FFFFFF" },
      Function = "ModifierCode",
      Parameters = new ModifierCodeParameters { ModifierCodeId = Guid.Parse("1BC3FB2A-3D5B-433A-B590-5E63634CC6C6") }
    });
    
    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Text = "Extra",
      Color = darkColor,
      Font = new FontProperties { Color = "#FFFFFF" },
      Function = "ModifierCode",
      Parameters = new ModifierCodeParameters { ModifierCodeId = Guid.Parse("FBAE5374-CB7C-4874-87BE-D1EE8DAFAEE5") }
    });

    // Skips column 4, so the tender buttons start at column 5. With the example values above,
    // column 5 sits at Left 420 + 5 * 134 = 1090, and column 4 stays empty.
    column++;

    // GetTenders is materialized once, so the Count check and the indexing below work on the same
    // list. Only its first two entries are used.
    var tenders = GetTenders().ToList();
    
    /// Tender Types
    for (int i = 0; i < 2; i++)
    {
      // Same guard as in row 0. With one tender, only column 5 is filled; with none, row 2 ends
      // after Extra.
      if(i > tenders.Count - 1)
      {
        break;
      }

      // Each tender button passes both the tender's Id and its Amount in PaymentParameters, with
      // Amount taken from the tender when this method runs. Its caption is the tender's Name.
      panel.Controls.Add(new Button
      {
        Top = _padding + row * (buttonHeight + _buttonMargin),
        Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
        Width = buttonWidth,
        Height = buttonHeight,
        Text = tenders[i].Name,
        Color = darkColor,
        Font = new FontProperties { Color = "#FFFFFF" },
        Function = "Payment",
        Parameters = new PaymentParameters
        {
          TenderId = tenders[i].Id,
          Amount = tenders[i].Amount
        }
      });
    }

    // Rows 3 to 7 each hold seven buttons in columns 0 to 6, and every caption in them equals its
    // Function name. Some pass empty parameter objects such as ChangeQueueParameters(), some set a
    // single flag, and some pass none.
    row = 3;
    column = 0;

    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Color = darkColor, 
      Font = new FontProperties { Color = "#FFFFFF" },
      Text = "AddOrderToParty",
      Function = "AddOrderToParty"
    });

    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Color = darkColor, 
      Font = new FontProperties { Color = "#FFFFFF" },
      Text = "AssignCashDrawer",
      Function = "AssignCashDrawer"
    });

    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Color = darkColor, 
      Font = new FontProperties { Color = "#FFFFFF" },
      Text = "ChangeQueue",
      Function = "ChangeQueue",
      Parameters = new ChangeQueueParameters()
    });
    
    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Color = darkColor, 
      Font = new FontProperties { Color = "#FFFFFF" },
      Text = "ClearItemMessage",
      Function = "ClearItemMessage"
    });
    
    // CloseOrder sets ShowChangeDue = true in its parameters, rather than passing an empty
    // parameters object or none.
    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Color = darkColor, 
      Font = new FontProperties { Color = "#FFFFFF" },
      Text = "CloseOrder",
      Function = "CloseOrder",
      Parameters = new CloseOrderParameters
      {
        ShowChangeDue = true
      }
    });

    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Color = errorColor, 
      Font = new FontProperties { Color = "#FFFFFF" },
      Text = "CloseTable",
      Function = "CloseTable"
    });
    
    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Color = darkColor, 
      Font = new FontProperties { Color = "#FFFFFF" },
      Text = "Course",
      Function = "Course",
      Parameters = new CourseParameters()
    });
    
    // Row 4 restarts at column 0 one row step lower; with the example values above, its Top is 10
    // + 4 * 64 = 266.
    row = 4;
    column = 0;
    
    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Color = darkColor, 
      Font = new FontProperties { Color = "#FFFFFF" },
      Text = "Delete",
      Function = "Delete"
    });

    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Color = darkColor, 
      Font = new FontProperties { Color = "#FFFFFF" },
      Text = "DeleteAll",
      Function = "DeleteAll"
    });
    
    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Color = darkColor, 
      Font = new FontProperties { Color = "#FFFFFF" },
      Text = "Destination",
      Function = "Destination",
      Parameters = new DestinationParameters()
    });
    
    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Color = darkColor, 
      Font = new FontProperties { Color = "#FFFFFF" },
      Text = "Discount",
      Function = "Discount",
      Parameters = new DiscountParameters()
    });
    
    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Color = darkColor, 
      Font = new FontProperties { Color = "#FFFFFF" },
      Text = "HoldItems",
      Function = "HoldItems",
      Parameters = new HoldItemsParameters()
    });
    
    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Color = darkColor, 
      Font = new FontProperties { Color = "#FFFFFF" },
      Text = "ItemAvailability",
      Function = "ItemAvailability"
    });
    
    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Color = errorColor, 
      Font = new FontProperties { Color = "#FFFFFF" },
      Text = "LookupOrder",
      Function = "LookupOrder",
    });

    // Row 5 starts at Top 10 + 5 * 64 = 330 with the example values above. Its buttons use
    // errorColor, darkColor or primaryColor case by case; no colour follows from the row or
    // column.
    row = 5;
    column = 0;

    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Color = errorColor, 
      Font = new FontProperties { Color = "#FFFFFF" },
      Text = "Macro",
      Function = "Macro",
      Parameters = new MacroParameters()
    });

    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Color = errorColor, 
      Font = new FontProperties { Color = "#FFFFFF" },
      Text = "MakeOrderRefund",
      Function = "MakeOrderRefund",
    });

    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Color = darkColor, 
      Font = new FontProperties { Color = "#FFFFFF" },
      Text = "ToggleOrderTaxExempt",
      Function = "ToggleOrderTaxExempt",
      Parameters = null
    });

    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Text = "Modify",
      Color = primaryColor,
      Font = new FontProperties { Color = "#FFFFFF" },
      Function = "Modify",
      Parameters = null
    });
    
    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Text = "MoveParty",
      Color = errorColor,
      Font = new FontProperties { Color = "#FFFFFF" },
      Function = "MoveParty",
      Parameters = null
    });

    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Text = "NameParty",
      Color = primaryColor,
      Font = new FontProperties { Color = "#FFFFFF" },
      Function = "NameParty",
      Parameters = null
    });

    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Color = darkColor, 
      Font = new FontProperties { Color = "#FFFFFF" },
      Text = "NewOrder",
      Function = "NewOrder"
    });

    // In row 6, NewTab sets PromptForName = true. This Payment button gets an empty
    // PaymentParameters, unlike the row 2 tender buttons, which set TenderId and Amount.
    row = 6;
    column = 0;

    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Color = errorColor, 
      Font = new FontProperties { Color = "#FFFFFF" },
      Text = "NewTab",
      Function = "NewTab",
      Parameters = new NewTabParameters
      {
        PromptForName = true
      }
    });

    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Color = errorColor, 
      Font = new FontProperties { Color = "#FFFFFF" },
      Text = "NoSale",
      Function = "NoSale",
      Parameters = new NoSaleParameters()
    });
    
    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Color = errorColor, 
      Font = new FontProperties { Color = "#FFFFFF" },
      Text = "OpenTable",
      Function = "OpenTable",
      Parameters = new OpenTableParameters()
    });
    
    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Color = errorColor, 
      Font = new FontProperties { Color = "#FFFFFF" },
      Text = "Payment",
      Function = "Payment",
      Parameters = new PaymentParameters()
    });

    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Color = errorColor, 
      Font = new FontProperties { Color = "#FFFFFF" },
      Text = "PrintLastOrder",
      Function = "PrintLastOrder",
    });
    
    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Color = errorColor, 
      Font = new FontProperties { Color = "#FFFFFF" },
      Text = "PrintOrder",
      Function = "PrintOrder",
    });

    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Color = darkColor, 
      Font = new FontProperties { Color = "#FFFFFF" },
      Text = "Quantity",
      Function = "Quantity",
      Parameters = new QuantityParameters()
    });

    // Row 7 is the last row with seven buttons; ReleaseItems sets SendOnRelease = true.
    row = 7;
    column = 0;

    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Color = errorColor, 
      Font = new FontProperties { Color = "#FFFFFF" },
      Text = "QuickCash",
      Function = "QuickCash",
      Parameters = null
    });
    
    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Color = darkColor, 
      Font = new FontProperties { Color = "#FFFFFF" },
      Text = "RecombineItem",
      Function = "RecombineItem",
      Parameters = null
    });
    
    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Color = darkColor, 
      Font = new FontProperties { Color = "#FFFFFF" },
      Text = "ReleaseItems",
      Function = "ReleaseItems",
      Parameters = new ReleaseItemsParameters
      {
        SendOnRelease = true
      }
    });
    
    // ReopenOrder is the only button in row 7 that sets neither Color nor Font, so both keep
    // whatever values a new Button has.
    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Text = "ReopenOrder",
      Function = "ReopenOrder",
      Parameters = null
    });
    
    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Color = darkColor, 
      Font = new FontProperties { Color = "#FFFFFF" },
      Text = "RepeatItem",
      Function = "RepeatItem",
      Parameters = new RepeatItemParameters()
    });

    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Text = "Script",
      Color = errorColor,
      Font = new FontProperties { Color = "#FFFFFF" },
      Function = "Script",
      Parameters = new ScriptParameters
      {
        Code = ""
      }
    });
    
    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Color = darkColor, 
      Font = new FontProperties { Color = "#FFFFFF" },
      Text = "Seat",
      Function = "Seat",
      Parameters = new SeatParameters
      {
      }
    });

    // Row 8 holds six buttons in columns 0 to 5. SendOrder sets LimitToSelectedItems = false, and
    // the three Split buttons pass no parameters.
    row = 8;
    column = 0;
    
    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Text = "SendOrder",
      Color = primaryColor,
      Font = new FontProperties { Color = "#FFFFFF" },
      Function = "SendOrder",
      Parameters = new SendOrderParameters
      {
        LimitToSelectedItems = false
      }
    });
    
    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Text = "SendParty",
      Color = primaryColor,
      Font = new FontProperties { Color = "#FFFFFF" },
      Function = "SendParty",
      Parameters = null
    });

    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Color = darkColor, 
      Font = new FontProperties { Color = "#FFFFFF" },
      Text = "SetItemMessage",
      Function = "SetItemMessage",
      Parameters = new SetItemMessageParameters()
    });
    
    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Color = darkColor, 
      Font = new FontProperties { Color = "#FFFFFF" },
      Text = "SplitBySeat",
      Function = "SplitBySeat"
    });

    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Color = darkColor, 
      Font = new FontProperties { Color = "#FFFFFF" },
      Text = "SplitItem",
      Function = "SplitItem"
    });
    
    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Color = darkColor, 
      Font = new FontProperties { Color = "#FFFFFF" },
      Text = "SplitOrder",
      Function = "SplitOrder"
    });

    // Row 9, the last grid row, has four primaryColor buttons in columns 0 to 3. With the example
    // values above, it spans Top 10 + 9 * 64 = 586 down to 646.
    row = 9;
    column = 0;

    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Text = "ClockIn",
      Color = primaryColor,
      Font = new FontProperties { Color = "#FFFFFF" },
      Function = "ClockIn",
      Parameters = null
    });
    
    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Text = "ClockOut",
      Color = primaryColor,
      Font = new FontProperties { Color = "#FFFFFF" },
      Function = "ClockOut",
      Parameters = null
    });
    
    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Text = "StartBreak",
      Color = primaryColor,
      Font = new FontProperties { Color = "#FFFFFF" },
      Function = "StartBreak",
      Parameters = null
    });
    
    panel.Controls.Add(new Button
    {
      Top = _padding + row * (buttonHeight + _buttonMargin),
      Left = 400 + _padding * 2 + column++ * (buttonWidth + _buttonMargin),
      Width = buttonWidth,
      Height = buttonHeight,
      Text = "EndBreak",
      Color = primaryColor,
      Font = new FontProperties { Color = "#FFFFFF" },
      Function = "EndBreak",
      Parameters = null
    });
    
    // The PartyQueue and the controls after it use literal Top and Left values, so changing
    // _padding, _buttonMargin or the button size does not move them. With the example values
    // above, Top 646 is exactly where row 9 ends. The queue is 900 wide and 60 high, so it ends at
    // 706, above the labels at 740.
    panel.Controls.Add(new PartyQueue
    {
      Top = 646,
      Left = 412,
      Width = 900,
      Height = 60
    });
    
    // The four labels and the clock sit in one line at Top 740, each 150 wide, with Left stepping
    // by 152 to leave a 2-unit gap: 412, 564, 716, 868. Each label's Text is a token wrapped in
    // percent signs, not a fixed caption.
    panel.Controls.Add(new Label
    {
      Top = 740,
      Left = 412,
      Width = 150,
      Height = 20,
      Text = "%CurrentEmployeeDisplayName%"
    });
    
    panel.Controls.Add(new Label
    {
      Top = 740,
      Left = 564,
      Width = 150,
      Height = 20,
      Text = "%OrderDestination%"
    });
    
    panel.Controls.Add(new Label
    {
      Top = 740,
      Left = 716,
      Width = 150,
      Height = 20,
      Text = "%Quantity%"
    });
    
    panel.Controls.Add(new Label
    {
      Top = 740,
      Left = 868,
      Width = 150,
      Height = 20,
      Text = "%CurrentQueue%"
    });
    
    // The clock continues the 152 step from the last label (868 + 152 = 1020) and sets no Text.
    panel.Controls.Add(new Clock
    {
      Top = 740,
      Left = 1020,
      Width = 150,
      Height = 20
    });
  }
}
