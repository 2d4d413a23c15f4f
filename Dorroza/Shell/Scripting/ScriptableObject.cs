/*
 * Base class for objects exposed to scripts. ExceptionProtect runs an action, and if it throws,
 * records the exception in the host's LastException and rethrows it unchanged to the script.
 */
namespace Dorroza.Shell.Scripting
{
    public class ScriptableObject
    {
        private readonly IScriptHost _host;
        protected IScriptHost Host { get { return _host; } }
        protected ScriptableObject(IScriptHost host)
        {
            _host = host;
        }

        protected void ExceptionProtect(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                _host.LastException = ex;
                throw;
            }
        }
    }
}
