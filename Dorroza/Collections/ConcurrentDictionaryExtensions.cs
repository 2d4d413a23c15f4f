using System.Collections.Concurrent;

namespace Dorroza.Collections;

/// <summary>
/// The <see cref="Dictionary{TKey, TValue}"/> forms of adding and removing, on a
/// <see cref="ConcurrentDictionary{TKey, TValue}"/>.
/// </summary>
internal static class ConcurrentDictionaryExtensions
{
    /// <summary>
    /// Adds the value under the key; throws when the key is already there, as Dictionary Add does.
    /// </summary>
    public static void Add<TKey, TValue>(this ConcurrentDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        where TKey : notnull
    {
        if (!dictionary.TryAdd(key, value))
            throw new ArgumentException($"An item with the same key has already been added. Key: {key}", nameof(key));
    }

    /// <summary>
    /// Removes the value under the key; false when there was none.
    /// </summary>
    public static bool Remove<TKey, TValue>(this ConcurrentDictionary<TKey, TValue> dictionary, TKey key)
        where TKey : notnull
        => dictionary.TryRemove(key, out _);
}
