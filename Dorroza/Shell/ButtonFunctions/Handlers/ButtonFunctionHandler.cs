using Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;

namespace Dorroza.Shell.ButtonFunctions.Handlers
{
    /// <summary>
    /// Implements the InvokeAsync method to wrap calls to InvokeAsync with no paramters.
    /// </summary>
    public abstract class ButtonFunctionHandler : IButtonFunctionHandler
    {
        /// <summary>
        /// Name is the key the handler is registered under.
        /// </summary>
        private readonly string _name;

        // Used derived classses to call without paramters and cause an error if paratmaters passed.

        protected abstract Task<bool> InvokeAsync();

        public string Name => _name;

        protected ButtonFunctionHandler(string name)
        {
            _name = name;
        }

        /// <summary>
        /// Used by handlers that take no parameters. Passing any parameters object throws instead
        /// of being ignored.
        /// </summary>
        public async Task<bool> InvokeAsync(IButtonFunctionParameters functionParameters)
        {
            if (functionParameters != null)
            {
                throw new ArgumentException("Parameters not expected.", nameof(functionParameters));
            }

            return await InvokeAsync();
        }
    }

    /// <summary>
    /// Implements the InvokeAsync method to wrap calls to InvokeAsync with typed paramters.
    /// </summary>
    public abstract class ButtonFunctionHandler<T> : IButtonFunctionHandler where T : IButtonFunctionParameters
    {
        private readonly string _name;

        // Used derived classses implement this method with a generic paramter.
        protected abstract Task<bool> InvokeAsync(T functionParameters);

        public string Name => _name;

        protected ButtonFunctionHandler(string name)
        {
            _name = name;
        }

        /// <summary>
        /// Null parameters throw an ArgumentException. A parameters object of the wrong type throws
        /// an InvalidCastException at the cast.
        /// </summary>
        public async Task<bool> InvokeAsync(IButtonFunctionParameters functionParameters)
        {
            if (functionParameters == null)
            {
                throw new ArgumentException("Parameters expected and not provided.", nameof(functionParameters));
            }

            return await InvokeAsync((T)functionParameters);
        }
    }
}
