/*
 * Creates a new WorkflowPackager for each destination number, sharing this factory's settings
 * service and print trigger resolver. A fresh instance per order is needed because the packager
 * accumulates that order's workflows and station IDs.
 */
using Dorroza.Settings;

namespace Dorroza.State.Services.Tasks.OrderAddTask
{
    internal class WorkflowPackagerFactory : IWorkflowPackagerFactory
    {
        private readonly ISettingsService _settingsService;
        private readonly IPrintTriggerResolver _printTriggerResolver;

        public WorkflowPackagerFactory(ISettingsService settingsService, IPrintTriggerResolver printTriggerResolver)
        {
            _settingsService = settingsService;
            _printTriggerResolver = printTriggerResolver;
        }

        public IWorkflowPackager CreatePackager(int? destinationNumber)
        {
            return new WorkflowPackager(destinationNumber, _settingsService, _printTriggerResolver);
        }
    }
}
