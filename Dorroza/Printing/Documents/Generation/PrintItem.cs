/*
 * Printable data for one order item or modifier; Modifiers holds nested PrintItems, which the
 * generator renders recursively, one indentation level deeper each time.
 */
namespace Dorroza.Printing.Documents.Generation;

internal class PrintItem
{
    public int Number { get; set; }
    public string Name { get; set; }
    public int Quantity { get; set; }
    public decimal Price { get; set; }
    public string Notes { get; set; }
    public string Guest { get; set; }
    public bool Ignored { get; set; }
    public DateTimeOffset? CanceledTime { get; set; }
    public List<PrintItem> Modifiers { get; set; } = [];
    public List<int> ItemFormats { get; set; } = [];
    public List<Guid> ItemIds { get; set; } = [];
}
