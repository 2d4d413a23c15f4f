/*
 * Carries one flag, shared by the reset and refresh targets, that marks a data reset.
 */
using System;

namespace Dorroza.Prediction
{
    internal class UpgradeDataResetState
    {
        #region Properties

        internal Boolean IsResetInProgress
        {
            get;
            set;
        }

        #endregion
    }
}
