/*
 * A party of orders; its CanSend is a stored value, unlike OrderView's, which is computed from
 * items.
 */
namespace Dorroza.Shell.Models.OrderViews
{
    public class PartyView
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public List<OrderView> Orders { get; set; } = new List<OrderView>();

        public bool HasTables { get; set; } = false;

        public bool CanSend { get; set; }

        public bool Closed { get; set; }
    }
}
