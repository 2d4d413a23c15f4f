using System;

namespace Dorroza.Prediction
{
    /// <summary>
    /// Represents a duration associated with a specific step number.
    /// </summary>
    /// <param name="step">The step number associated with the duration.</param>
    /// <param name="duration">The duration value.</param>
    public class StepDuration(Int32 step, Int32 duration)
    {
        #region Properties

        /// <summary>
        /// Gets the duration value.
        /// </summary>
        public Int32 Duration { get; } = duration;

        /// <summary>
        /// Gets the step number associated with the duration.
        /// </summary>
        public Int32 Step { get; } = step;

        #endregion
    }
}
