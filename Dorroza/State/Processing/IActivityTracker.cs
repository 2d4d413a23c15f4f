/*
 * Receives callbacks as expo and make items change state. The recall callbacks also get the prior
 * finished time and station, so values from before the recall stay available to the
 * implementation.
 */
using System;

namespace Dorroza.State.Processing
{
    internal interface IActivityTracker
    {
        void OnExpoItemRejected(IExpoItemInternal expoItem);
        void OnExpoOrderFinished(IExpoOrderInternal expoOrder);
        void OnExpoOrderRecalled(IExpoOrderInternal expoOrder, DateTimeOffset priorFinishedTime, int priorFinishedStation);
        void OnMakeItemFinished(IMakeItemInternal makeItem);
        void OnMakeItemRecalled(IMakeItemInternal makeItem, DateTimeOffset priorFinishedTime, int priorFinishedStation);
        void OnMakeItemStarted(IMakeItemInternal makeItem);
    }
}
