namespace ObraNex.ElroLin
{

    using System;
    using System.Collections.Generic;

    public static class MoreEnumerable
    {

        /// <summary>
        /// Returns a sequence resulting from applying a function to each element in the source sequence and its predecessor.
        /// </summary>
        /// <typeparam name="TSource">The type of the elements of the source</typeparam>
        /// <typeparam name="TResult">The type of the element of the returned sequence, created by calling <paramref name="resultSelector"/></typeparam>
        /// <param name="source">A sequence whose elements are paired with their predecessors</param>
        /// <param name="resultSelector">Function to apply to each element and its predecessor</param>
        /// <returns>A sequence of the results of invoking <paramref name="resultSelector"/> on every element and its predecessor</returns>
        public static IEnumerable<TResult> Pairwise<TSource, TResult>(this IEnumerable<TSource> source, Func<TSource, TSource, TResult> resultSelector)
        {
            // The arguments are checked here, outside the local iterator, so a null argument
            // throws at the call and not at first enumeration.
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (resultSelector == null) throw new ArgumentNullException(nameof(resultSelector));
            return _(); IEnumerable<TResult> _()
            {
                var previous = default(TSource);
                // An empty or one-element source yields nothing, and n elements yield n-1 results.
                using (var e = source.GetEnumerator())
                    if (e.MoveNext())
                    {
                        previous = e.Current;
                        // The assignment inside the call runs after the old predecessor has been
                        // passed, so the current element becomes the predecessor for the next
                        // pair.
                        while (e.MoveNext())
                            yield return resultSelector(previous, (previous = e.Current));
                    }
            }
        }

    }

}
