/*
 * Lets design-time tooling build a state context: the shared helper supplies options and a service
 * provider for the "state" database, which feed the normal constructor.
 */
using Dorroza.Persistence;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;

namespace Dorroza.State.Persistence
{
   public class StateDbContextFactory : IDesignTimeDbContextFactory<StateDbContext>
   {
      StateDbContext IDesignTimeDbContextFactory<StateDbContext>.CreateDbContext(string[] args)
      {
         var (options, serviceProvider) = DesignTimeDbContextFactoryHelper.Initialize<StateDbContext>(StateDbContext.DatabaseName);
         return new StateDbContext(options, serviceProvider);
      }
   }
}
