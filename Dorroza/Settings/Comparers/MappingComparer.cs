using Dorroza.Settings.Site;


namespace Dorroza.Settings.Comparers;

/// <summary>
/// Matches order items to configured mappings by name, source ID or source group ID.
/// </summary>
internal class MappingComparer : IMappingComparer
{
    /// <summary>
    ///   Separators accepted after a prefix match on name. This value is not from store and item settings.
    /// </summary>
    private static readonly char[] WordSeparators = [' ', ':', '-', '.', '/', '_'];


    /// <summary>
    ///   Tests whether the specified mappings contain a matching mapping.
    ///   This accepts multiple values for convenience but multiple values would never be used in practice.
    ///   Names are preferred and checked first, with fallback given to IDs.
    /// </summary>
    /// <param name="mappings">The mapping to test.</param>
    /// <param name="name">The name to compare with (can be null).</param>
    /// <param name="sourceId">The sourceId to compare with (can be null).</param>
    /// <param name="sourceGroupId">The sourceGroupId to compare with (can be null).</param>
    /// <returns>True if a match is found.</returns>
    public bool IsMatch(IEnumerable<Mapping>? mappings, string? name, string? sourceId, string? sourceGroupId) =>
        IsNameMatch(mappings, name) ||
        IsSourceIdMatch(mappings, sourceId) ||
        IsSourceGroupIdMatch(mappings, sourceGroupId);


    /// <summary>
    ///   Tests whether the specified mappings contain a matching mapping by name.
    ///   This accepts multiple values for convenience but multiple values would never be used in practice.
    /// </summary>
    /// <param name="mappings">The mapping to test.</param>
    /// <param name="name">The name to compare with (can be null).</param>
    /// <returns>True if a match is found.</returns>
    public bool IsNameMatch(IEnumerable<Mapping>? mappings, string? name)
    {
        // Null mappings or a null name never match; an empty mapping list also gives false.
        if (mappings == null)
        {
            return false;
        }

        if (name == null)
        {
            return false;
        }

        // Only the incoming name is trimmed; mapping values are compared as stored, so a padded
        // value never matches.
        name = name.Trim();

        // Name matching does not filter on MappingProperty, unlike the ID checks, so every mapping
        // is tried against the name.
        foreach (var mapping in mappings)
        {
            // Exact.
            if (mapping.MappingValueType == MappingValueType.ExactMatch)
            {
                foreach (var value in mapping.Values)
                {
                    if (string.Equals(value, name, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }

            // Prefix.
            // Might be misleading to have prefix matched on name but it was decided this was weird in the first place
            // so new options should make this work the way they wanted it to.
            // Worked this way with a lot of Hob stuff, we had 100s of entries following this scheme.
            if (mapping.MappingValueType == MappingValueType.StartsWithWord)
            {
                foreach (var value in mapping.Values)
                {
                    // Equal to the value, or starts with value + known separator that is not part of the ID.
                    if (name.Equals(value, StringComparison.OrdinalIgnoreCase) ||
                        (name.Length > value.Length &&
                         name.StartsWith(value, StringComparison.OrdinalIgnoreCase) &&
                         WordSeparators.Contains(name[value.Length])))
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }


    /// <summary>
    ///   Tests whether the specified mappings contain a matching mapping by SourceId.
    ///   This accepts multiple values for convenience but multiple values would never be used in practice.
    /// </summary>
    /// <param name="mappings">The mapping to test.</param>
    /// <param name="sourceId">The sourceId to compare with (can be null).</param>
    /// <returns>True if a match is found.</returns>
    public bool IsSourceIdMatch(IEnumerable<Mapping>? mappings, string? sourceId)
    {
        if (mappings == null)
        {
            return false;
        }

        if (sourceId == null)
        {
            return false;
        }

        // An ID that is not an integer can only match Value mappings; range mappings need a parsed
        // number.
        int? id = null;

        if (sourceId != null && int.TryParse(sourceId, out var parsed))
        {
            id = parsed;
        }

        foreach (var mapping in mappings.Where(i => i.MappingProperty == MappingProperty.RecordId))
        {
            if (mapping.MappingValueType == MappingValueType.ExactMatch)
            {
                foreach (var value in mapping.Values)
                {
                    if (string.Equals(value, sourceId, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            else if (id != null && id >= mapping.Start && id <= mapping.End)
            {
                return true;
            }
        }

        return false;
    }


    /// <summary>
    ///   Tests whether the specified mappings contain a matching mapping by SourceGroupId.
    ///   This accepts multiple values for convenience but multiple values would never be used in practice.
    /// </summary>
    /// <param name="mappings">The mapping to test.</param>
    /// <param name="sourceGroupId">The sourceGroupId to compare with (can be null).</param>
    /// <returns>True if a match is found.</returns>
    public bool IsSourceGroupIdMatch(IEnumerable<Mapping>? mappings, string? sourceGroupId)
    {
        if (mappings == null)
        {
            return false;
        }

        if (sourceGroupId == null)
        {
            return false;
        }

        // As with source IDs, text that is not an integer matches only Value mappings and never a
        // range.
        int? id = null;

        if (sourceGroupId != null && int.TryParse(sourceGroupId, out var parsed))
        {
            id = parsed;
        }

        foreach (var mapping in mappings.Where(i => i.MappingProperty == MappingProperty.GroupId))
        {
            if (mapping.MappingValueType == MappingValueType.ExactMatch)
            {
                foreach (var value in mapping.Values)
                {
                    if (string.Equals(value, sourceGroupId, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            else if (id != null && id >= mapping.Start && id <= mapping.End)
            {
                return true;
            }
        }

        return false;
    }
}
