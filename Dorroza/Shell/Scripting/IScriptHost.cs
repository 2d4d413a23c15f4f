/*
 * Declares a script engine that runs code asynchronously, accepts named values, can be reset, and
 * keeps the last exception.
 */
namespace Dorroza.Shell.Scripting {
    public interface IScriptHost {
        #region Properties

        Exception LastException { get; set; }

        #endregion Properties

        #region Methods

        Task<bool> ExecuteScriptAsync(string code);

        void ResetEngine();

        void SetValue(string name, object obj);

        #endregion Methods
    }
}
