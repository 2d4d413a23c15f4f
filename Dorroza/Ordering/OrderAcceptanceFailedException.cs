using System;

namespace Dorroza.Ordering
{
    /// <summary>
    /// With no access modifier this class is internal, so only code in the same assembly can name
    /// it; other assemblies can catch it only as Exception. Each constructor passes its arguments
    /// unchanged to the base.
    /// </summary>
    class OrderAcceptanceFailedException : Exception
    {
        /// <summary>Initializes a new instance of the <see cref="OrderAcceptanceFailedException" /> class.</summary>
        public OrderAcceptanceFailedException()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="OrderAcceptanceFailedException" /> class.</summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        public OrderAcceptanceFailedException(string message)
        : base(message)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="OrderAcceptanceFailedException" /> class.</summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (<see langword="Nothing" /> in Visual Basic) if no inner exception is specified.</param>
        public OrderAcceptanceFailedException(string message, Exception innerException)
        : base(message, innerException)
        {
        }
    }
}
