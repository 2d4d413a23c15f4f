/*
 * Pairs an optional cash drawer plugin with the byte drawer number it is used for.
 */
using Dorroza.Ordering;
using Dorroza.Ordering.State;
using Dorroza.Plugins.CashDrawer;
using ICashDrawer = Dorroza.Plugins.CashDrawer.ICashDrawer;

namespace Dorroza.Shell.Services.CashDrawer
{
    public class LocalCashDrawer
    {
        public ICashDrawer? CashDrawer { get; set; }
        public byte DrawerNumber { get; set; }
    }
}
