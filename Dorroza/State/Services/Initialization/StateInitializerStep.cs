/*
 * Names initializer steps; database initialization is the only value.
 */
namespace Dorroza.State.Services.Initialization;

public enum StateInitializerStep
{
    InitializingDatabase
}
