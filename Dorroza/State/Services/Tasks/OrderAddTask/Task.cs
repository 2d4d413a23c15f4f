/*
 * Turns a NewOrder model into an OrderAddCommand. The constructor resolves its collaborators from
 * the service provider. MapModelToCommand copies the order's scalar fields, then builds items,
 * workflows, station IDs and, for orders with a channel, priority and thresholds. Validate rejects
 * an order whose ID already exists in state.
 */
using System;
using Dorroza.State.Commands;
using Dorroza.State.Services.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Tasks.OrderAddTask
{
    internal class Task : Task<NewOrder, OrderAddCommand>
    {
        private readonly IItemsConverterFactory _itemsConverterFactory;
        private readonly IState _state;
        private readonly IThresholdPackagerFactory _thresholdPackagerFactory;
        private readonly IWorkflowPackagerFactory _workflowPackagerFactory;

        public Task(NewOrder model, IServiceProvider serviceProvider, ILogger logger)
            : base(model, serviceProvider, logger)
        {
            // GetRequiredService throws if a collaborator is not registered, so a missing
            // registration fails at construction rather than mid-mapping.
            _itemsConverterFactory = serviceProvider.GetRequiredService<IItemsConverterFactory>();
            _state = serviceProvider.GetRequiredService<IState>();
            _thresholdPackagerFactory = serviceProvider.GetRequiredService<IThresholdPackagerFactory>();
            _workflowPackagerFactory = serviceProvider.GetRequiredService<IWorkflowPackagerFactory>();
        }

        /// <summary>
        /// The new modifier hides the base member and exposes the same command instance internally
        /// under the concrete type.
        /// </summary>
        internal new OrderAddCommand Command => base.Command;

        protected override void MapModelToCommand()
        {
            Command.Application = Model.Application;
            Command.Automation = MapAutomation(Model.Automation);
            Command.ChannelName = Model.ChannelName;
            Command.ChannelNumber = Model.ChannelNumber;
            Command.DestinationName = Model.DestinationName;
            Command.DestinationNumber = Model.DestinationNumber;
            Command.Employee = Model.Employee;
            Command.Id = Model.Id;
            Command.Name = Model.Name;
            Command.Phone = Model.Phone;
            // The model's RequestedTime is stored as the command's requested finish time.
            Command.RequestedFinishTime = Model.RequestedTime;
            Command.SourceChannelId = Model.SourceChannelId;
            Command.SourceChannelName = Model.SourceChannelName;
            Command.SourceDeviceId = Model.SourceDeviceId;
            Command.SourceId = Model.SourceId;
            Command.IntegrationOrderId = Model.IntegrationOrderId;
            Command.SendGuestNotifications = Model.SendGuestNotifications;
            Command.Table = Model.Table;
            Command.WasAdvanceOrder = Model.WasAdvanceOrder;
            Command.ExtendedData = Model.ExtendedData;

            // DestinationNumber may be null, and the packager accepts that. The same packager is
            // handed to the converter and later packaged, so both work from one shared set of
            // workflows.
            var workflowPackager = _workflowPackagerFactory.CreatePackager(Model.DestinationNumber);
            var converter = _itemsConverterFactory.CreateConverter(Model.Items, workflowPackager, Model.DestinationNumber);

            Command.Items = converter.Convert();

            (Command.Workflows, Command.StationIds) = workflowPackager.Package();

            // Without a channel number, priority and thresholds stay unset on the command.
            if (Model.ChannelNumber.HasValue)
            {
                // The threshold packager writes priority and threshold values directly into this
                // command, so it needs the already-mapped command.
                var thresholdPackager = _thresholdPackagerFactory
                    .CreatePackager(Command, Model.ChannelNumber.Value);

                thresholdPackager.Package();
            }

            Logger.LogDebug("Adding order {Order}.", Command.Id);
        }

        /// <summary>
        /// Converts an order automation from the model into a command automation.
        /// </summary>
        /// <param name="automation">The automation to convert, or <see langword="null" />.</param>
        /// <returns>The converted automation, or <see langword="null" /> if the input was null.</returns>
        private static OrderAddCommand.OrderAutomation? MapAutomation(NewOrderAutomation? automation)
        {
            if (automation is null)
            {
                return null;
            }

            return new OrderAddCommand.OrderAutomation
            {
                FinishTime = automation.FinishTime,
                FulfillTime = automation.FulfillTime,
                ReadyTime = automation.ReadyTime,
                ReleaseTime = automation.ReleaseTime
            };
        }

        protected override void Validate()
        {
            // Base validation runs before the duplicate check.
            base.Validate();

            // An existing order with the same ID makes the task throw instead of overwriting it.
            if (_state.GetOrder(Model.Id) is not null)
            {
                throw new StateException($"Order with ID {Model.Id} already exists.");
            }
        }
    }
}
