/*
 * Checks or opens a cash drawer by id, optionally with a message.
 */
using System;

namespace Dorroza.Shell.Services.CashDrawer {
    public interface ICashDrawerService {
        bool IsDrawerOpen(Guid cashDrawerId);

        bool OpenDrawer(Guid cashDrawerId, string message = null);
    }
}
