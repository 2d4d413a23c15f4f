/*
 * Describes one incoming line item: its name, price and quantity, plus an optional guest, notes,
 * source ids and setting references. Nested lists hold key ingredients, service items and
 * modifiers.
 */
using System.ComponentModel.DataAnnotations;
using Dorroza.DataAnnotations;
using Dorroza.Settings.DataAnnotations;

namespace Dorroza.State.Services;

public class NewItem
{
    [MaxLength(100)]
    public string? Guest { get; set; }
    public bool Ignored { get; set; }
    [ValidateObject]
    public List<NewItemKeyIngredient>? KeyIngredients { get; set; }
    [Setting]
    public int? Item { get; set; }
    [Setting]
    public List<int>? ItemFormats { get; set; }
    /// <summary>
    /// Each modifier is itself a NewItem, so items can nest to any depth.
    /// </summary>
    [ValidateObject]
    public List<NewItem>? Modifiers { get; set; }
    [Required]
    public string Name { get; set; }
    public string? Notes { get; set; }
    public decimal Price { get; set; }
    /// <summary>
    /// A quantity of zero or less, or above 9999, fails validation.
    /// </summary>
    [Range(1, 9999)]
    public int Quantity { get; set; }
    [ValidateObject]
    public List<NewItemServiceItem>? ServiceItems { get; set; }
    public string? SourceGroupId { get; set; }
    public string? SourceId { get; set; }
    [Setting]
    public int? Workflow { get; set; }
    public bool WorkflowMatched { get; set; }
    public NewItemAutomation? Automation { get; set; }
}
