/*
 * Flattens a tree depth-first with an explicit stack instead of recursion, yielding nodes lazily.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorroza.Ordering.State
{
    public static class CollectionHelper
    {
        public static IEnumerable<T> Traverse<T>(this IEnumerable<T> items, Func<T, IEnumerable<T>> childSelector)
        {
            // Starting items are pushed in order, so the last one is yielded first, and children
            // likewise come out in reverse order. A null child collection is treated as a leaf,
            // and the selector runs twice per node.
            var stack = new Stack<T>(items);
            while (stack.Any())
            {
                var next = stack.Pop();
                yield return next;
                if (childSelector(next) != null)
                {
                    foreach (var child in childSelector(next))
                    {
                        stack.Push(child);
                    }
                }
            }
        }
    }
}
