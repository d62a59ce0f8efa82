using System;
using System.Collections.Generic;
using System.Linq;
using Zalviria.Win.Core.Utilities;

namespace Zalviria.Win.Core.Extensions
{
    public static class ListExtension
    {
        /// <summary>
        /// Clones a list.
        /// </summary>
        public static IList<T> Clone<T>(this IList<T> source)
        {
            return WinUtility.DeepClone<IList<T>>(source);
        }

        /// <summary>
        ///     Filters a sequence of values based on a predicate and any children the values may have.
        /// </summary>
        /// <typeparam name="T">
        ///     The data type of the sequence.
        /// </typeparam>
        /// <param name="source">
        ///     The sequence to filter.
        /// </param>
        /// <param name="predicate">
        ///     The test to apply to each element.
        /// </param>
        /// <returns>
        ///     Returns a sequence object that contains elements from the input sequence that 
        ///     satisfy the condition. This sequence contains all the found values as well as their descendants.
        /// </returns>
        public static IEnumerable<T> FindRecursive<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            var list = new List<T>();
            var found = source.Where(predicate);

            foreach (var f in found)
            {
                list.Add(f);

                var children = f as IEnumerable<T>;
                if (children == null)
                    continue;

                var childFound = children.FindRecursive(predicate);

                list = list.Union(childFound).ToList();
            }

            return list;
        }
    }
}
