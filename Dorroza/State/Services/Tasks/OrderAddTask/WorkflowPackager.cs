/*
 * Collects the workflows and per-station ID lists for one order bound for one destination. Callers
 * register workflows with Add, possibly repeating a number. The first call builds the workflow's
 * steps from settings, and every call adds station IDs for those steps according to the reference
 * count. Get returns a built workflow, and Package returns both collections sorted. All state
 * lives in the two dictionaries, so one instance serves exactly one order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorroza.Settings;
using Dorroza.Settings.Site;
using Dorroza.State.Commands;

namespace Dorroza.State.Services.Tasks.OrderAddTask
{
    internal class WorkflowPackager : IWorkflowPackager
    {
        /// <summary>
        /// The destination may be null. It is compared against each step's destination-specific
        /// station entries.
        /// </summary>
        private readonly int? _destination;
        private readonly ISettingsService _settingsService;
        private readonly IPrintTriggerResolver _printTriggerResolver;

        /// <summary>
        /// Station number to the IDs generated for that station in this order.
        /// </summary>
        private readonly Dictionary<int, OrderAddCommand.StationIdList> _stationIds;
        /// <summary>
        /// Workflow number to the workflow built on its first Add.
        /// </summary>
        private readonly Dictionary<int, OrderAddCommand.Workflow> _workflows;

        public WorkflowPackager(int? destination, ISettingsService settingsService,
            IPrintTriggerResolver printTriggerResolver)
        {
            _destination = destination;
            _settingsService = settingsService;
            _printTriggerResolver = printTriggerResolver;
            _stationIds = new Dictionary<int, OrderAddCommand.StationIdList>();
            _workflows = new Dictionary<int, OrderAddCommand.Workflow>();
        }

        public void Add(int workflowNumber, int referenceCount)
        {
            // A repeated Add reuses the built workflow and only grows station IDs. For example,
            // Add(5, 2) then Add(5, 3) on a workflow with one make step leaves 5 IDs for that
            // station.
            if (_workflows.TryGetValue(workflowNumber, out var workflow))
            {
                UpdateStationIds(workflow.Steps, referenceCount);

                return;
            }

            workflow = CreateWorkflow(workflowNumber, referenceCount);

            _workflows.Add(workflowNumber, workflow);
        }

        public OrderAddCommand.Workflow Get(int workflow)
        {
            // Throws KeyNotFoundException for a workflow that was never added.
            return _workflows[workflow];
        }

        public (List<OrderAddCommand.Workflow> Workflows, List<OrderAddCommand.StationIdList> StationIds) Package()
        {
            // Sorting makes the output independent of the order in which workflows and stations
            // were added.
            var workflows = _workflows.Values
                .OrderBy(i => i.Number)
                .ToList();
            var stationIds = _stationIds.Values
                .OrderBy(i => i.Station)
                .ToList();

            return (workflows, stationIds);
        }

        private OrderAddCommand.Step? CreateStep(int number, Workflow workflow, int referenceCount)
        {
            var setting = _settingsService.GetStep(number, true);
            // A step with no usable station is dropped from the workflow entirely.
            var destinationStation = GetDestinationStation(setting);

            if (destinationStation is null)
            {
                return null;
            }

            var stationSetting = _settingsService.GetStation(destinationStation.Station, true);

            // Station IDs are recorded while steps are built, which is how the first Add counts
            // its references. Later Adds go through the list overload instead.
            UpdateStationIds(stationSetting.Number, stationSetting.Type, referenceCount);

            return new OrderAddCommand.Step
            {
                Duration = GetDuration(setting.Number, workflow.Durations),
                Number = number,
                PrintTrigger = _printTriggerResolver.Resolve(setting, _destination),
                Station = destinationStation.Station
            };
        }

        private List<OrderAddCommand.Step> CreateSteps(Workflow workflow, int referenceCount)
        {
            // A workflow without a path, or with an unknown path, gets no steps and so adds no
            // station IDs.
            if (workflow.Path == null)
            {
                return new List<OrderAddCommand.Step>();
            }

            var path = _settingsService.GetPath(workflow.Path.Value, false);

            if (path is null)
            {
                return new();
            }

            var steps = new List<OrderAddCommand.Step>();

            foreach (var number in path.Steps)
            {
                var step = CreateStep(number, workflow, referenceCount);

                if (step is not null)
                {
                    steps.Add(step);
                }
            }

            return steps;
        }

        private OrderAddCommand.Workflow CreateWorkflow(int number, int referenceCount)
        {
            var workflow = _settingsService.GetWorkflow(number, true);

            return new OrderAddCommand.Workflow
            {
                ExcludeFromTiming = workflow.ExcludeFromTiming,
                Number = number,
                Steps = CreateSteps(workflow, referenceCount)
            };
        }

        private static int GetDuration(int step, List<WorkflowDuration> durations)
        {
            // The first duration entry for the step wins, and a step with no entry gets a duration
            // of 0.
            return durations.FirstOrDefault(i => i.Step == step)?.Duration ?? 0;
        }

        private StepDestinationStation? GetDestinationStation(Step step)
        {
            // A destination-specific entry is preferred. It must be the first one whose station
            // exists in settings and whose destination equals this packager's destination.
            if (step.DestinationStations is not null)
            {
                foreach (var setting in step.DestinationStations)
                {
                    var station = _settingsService.GetStation(setting.Station, false);

                    if (station is not null && setting.Destination == _destination)
                    {
                        return setting;
                    }
                }
            }

            // The fallback is the step's default station, returned as an entry with only Station
            // set.
            if (step.Station is not null)
            {
                return new StepDestinationStation
                {
                    Station = step.Station.Value
                };
            }

            return null;
        }

        private void UpdateStationIds(List<OrderAddCommand.Step> steps, int referenceCount)
        {
            foreach (var step in steps)
            {
                var station = _settingsService.GetStation(step.Station, false);

                UpdateStationIds(step.Station, station.Type, referenceCount);
            }
        }

        private void UpdateStationIds(int station, StationType type, int referenceCount)
        {
            if (type == StationType.Make)
            {
                // Each of the referenceCount entries gets its own GUID, one make item per reference.
                var ids = Enumerable.Range(0, referenceCount).Select(_ => Guid.NewGuid());

                if (_stationIds.TryGetValue(station, out var stationIds))
                {
                    stationIds.Ids.AddRange(ids);

                    return;
                }

                // On a make station's first use, its list holds exactly these IDs, which is an
                // empty list when referenceCount is 0.
                stationIds = new OrderAddCommand.StationIdList
                {
                    Station = station,
                    Ids = ids.ToList()
                };

                _stationIds.Add(station, stationIds);

                return;
            }

            // Stations that are not make stations keep a single ID per order, however many
            // references or workflows use them.
            if (!_stationIds.ContainsKey(station))
            {
                var stationIds = new OrderAddCommand.StationIdList
                {
                    Station = station,
                    Ids = new List<Guid> { Guid.NewGuid() }
                };

                _stationIds.Add(station, stationIds);
            }
        }
    }
}
