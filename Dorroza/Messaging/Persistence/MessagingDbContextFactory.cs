using Dorroza.Persistence;
using Microsoft.EntityFrameworkCore.Design;

namespace Dorroza.Messaging.Persistence;

/// <summary>
/// Creates the messaging context for the migration tools, on the database the program uses.
/// </summary>
internal class MessagingDbContextFactory : IDesignTimeDbContextFactory<MessagingDbContext>
{
    public MessagingDbContext CreateDbContext(string[] args)
    {
        var (options, serviceProvider) = DesignTimeDbContextFactoryHelper.Initialize<MessagingDbContext>(MessagingDbContext.DatabaseName);
        return new MessagingDbContext(options, serviceProvider);
    }
}
