/*
 * Picks the workflow for an ordered item from the configured workflows. Resolve sorts the list by
 * name and filters it by target, depending on whether a parent workflow is given. It then tries
 * item-group matches from FindByItemGroup, followed by workflows named like the item, and lets
 * GetByDestination choose within each set by destination. When neither set yields a result, it
 * falls back to the parent workflow, then to the system default workflow. Failing those, it
 * returns no workflow and marks the item ignored.
 */
using Dorroza.Ordering.Extensions;
using Dorroza.Settings;
using Dorroza.Settings.Comparers;
using Dorroza.Settings.Site;
using System;
using System.Collections.Generic;

namespace Dorroza.Ordering.Resolver;

internal class WorkflowResolver(ISettingsService settingsService,
                                IMappingComparer mappingComparer) : IWorkflowResolver
{
    private readonly IMappingComparer _mappingComparer = mappingComparer;
    private readonly ISettingsService _settingsService = settingsService;


    public ResolvedWorkflow Resolve(string name,
                                    string sourceId,
                                    string sourceGroupId,
                                    int? item,
                                    int? parentWorkflow,
                                    int? destination)
    {
        var foundWithoutDestination = false;
        // Sorting by name fixes which workflow wins when several match equally.
        List<Workflow> workflows = [.. _settingsService.GetWorkflows().OrderBy(i => i.Name)];
        if (parentWorkflow.HasValue)
        {
            // Child items can never get an Items workflow, and top-level items can never get a
            // Modifiers workflow.
            workflows = workflows.Where(i => i.Target != WorkflowTarget.Items).ToList();
        }
        else
        {
            workflows = workflows.Where(i => i.Target != WorkflowTarget.Modifiers).ToList();
        }
        var matches = FindByItemGroup(workflows, name, sourceId, sourceGroupId, item);
        if (matches.Count != 0)
        {
            var result = GetByDestination(matches, destination);
            if (result != null)
            {
                return result;
            }
            // Matches exist but none fits the destination. This is remembered so that a top-level
            // item is ignored instead of receiving the default workflow.
            foundWithoutDestination = true;
        }
        // The second pass compares each workflow's name with the item name, ignoring case.
        matches = [.. workflows.Where(i => string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase))];
        if (matches.Count != 0)
        {
            var result = GetByDestination(matches, destination);
            if (result != null)
            {
                return result;
            }
            foundWithoutDestination = true;
        }
        // A child item with no fitting match inherits the parent workflow. It is reported as
        // unmatched, and its ignore flag is read from the parent.
        if (parentWorkflow.HasValue)
        {
            return new ResolvedWorkflow(parentWorkflow.Value, false, IsItemIgnored(parentWorkflow.Value));
        }
        if (foundWithoutDestination)
        {
            return new ResolvedWorkflow(null, false, true);
        }
        var defaultSettings = _settingsService.GetSystemSettings();
        if (defaultSettings.DefaultWorkflow.HasValue)
        {
            // The default is looked up in the unfiltered list, so the Items and Modifiers target
            // filter does not apply to it.
            var defaultWorkflow = _settingsService.GetWorkflows().FirstOrDefault(i => i.Number == defaultSettings.DefaultWorkflow.Value);
            if (defaultWorkflow != null)
            {
                return new ResolvedWorkflow(defaultWorkflow.Number, false, defaultWorkflow.IsItemIgnored());
            }
        }
        return new ResolvedWorkflow(null, false, true);
    }

    /// <summary>
    /// Prefers a destination-limited workflow that lists the destination, then the first workflow
    /// not limited by destination, in the order of matches. Null means no match fits. For example,
    /// destination 4 with matches [A limited to 3, B unlimited] returns B.
    /// </summary>
    private static ResolvedWorkflow? GetByDestination(IEnumerable<Workflow> matches, int? destination)
    {
        if (destination.HasValue)
        {
            var associatedMatch = matches.FirstOrDefault(i => i.LimitedByDestination && i.Destinations.Contains(destination.Value));
            if (associatedMatch != null)
            {
                return new ResolvedWorkflow(associatedMatch.Number, true, associatedMatch.IsItemIgnored());
            }
        }
        var nonAssociatedMatch = matches.FirstOrDefault(i => !i.LimitedByDestination);
        if (nonAssociatedMatch != null)
        {
            return new ResolvedWorkflow(nonAssociatedMatch.Number, true, nonAssociatedMatch.IsItemIgnored());
        }
        return null;
    }

    /// <summary>
    /// Collects matches in priority order: item number, then source id, then source group id, then
    /// name, so that GetByDestination sees stronger matches first. A workflow that matches in
    /// several ways appears more than once, which does not change the outcome because the earliest
    /// fitting entry is taken.
    /// </summary>
    private List<Workflow> FindByItemGroup(IEnumerable<Workflow> workflows, string name, string sourceId, string sourceGroupId, int? item)
    {
        List<Workflow> matches = [];
        // Without an item number, the item-number pass is skipped and only mappings are compared.
        if (item.HasValue)
        {
            foreach (var workflow in workflows.Where(i => i.ItemGroup.HasValue))
            {
                var itemGroup = _settingsService.GetItemGroup(workflow.ItemGroup!.Value, false);
                if (itemGroup != null && itemGroup.Items != null && itemGroup.Items.Contains(item.Value))
                {
                    matches.Add(workflow);
                }
            }
        }
        foreach (var workflow in workflows.Where(i => i.ItemGroup.HasValue))
        {
            var itemGroup = _settingsService.GetItemGroup(workflow.ItemGroup!.Value, false);
            if (itemGroup != null && _mappingComparer.IsSourceIdMatch(itemGroup!.Mappings, sourceId))
            {
                matches.Add(workflow);
            }
        }
        foreach (var workflow in workflows.Where(i => i.ItemGroup.HasValue))
        {
            var itemGroup = _settingsService.GetItemGroup(workflow.ItemGroup!.Value, false);
            if (itemGroup != null && _mappingComparer.IsSourceGroupIdMatch(itemGroup!.Mappings, sourceGroupId))
            {
                matches.Add(workflow);
            }
        }
        foreach (var workflow in workflows.Where(i => i.ItemGroup.HasValue))
        {
            var itemGroup = _settingsService.GetItemGroup(workflow.ItemGroup!.Value, false);
            if (itemGroup != null && _mappingComparer.IsNameMatch(itemGroup.Mappings, name))
            {
                matches.Add(workflow);
            }
        }
        return matches;
    }

    /// <summary>
    /// The parent workflow's own ignore setting decides whether an item that inherits it is
    /// ignored.
    /// </summary>
    private bool IsItemIgnored(int workflow)
    {
        var parentWorkflow = _settingsService.GetWorkflow(workflow, true);
        return parentWorkflow.IsItemIgnored();
    }
}
