/*
 * Adds a Distinct overload that takes a two-argument equality predicate and wraps it in
 * PredicateEqualityComparer for LINQ's Distinct.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Utils
{
    public static class DistinctExtensionMethods
    {
        public static IEnumerable<TSource> Distinct<TSource>(
            this IEnumerable<TSource> source,
            Func<TSource,TSource,bool> predicate)
        {
            return source.Distinct(new PredicateEqualityComparer<TSource>(predicate));
        }
    }


}
