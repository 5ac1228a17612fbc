/*
 * The query operators the LinqTools importers call, handing on to System.Linq.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Linq = System.Linq.Enumerable;

namespace LinqTools
{
    public static class Enumerable
    {
        public static IEnumerable<TResult> Select<TSource, TResult>(this IEnumerable<TSource> source, Func<TSource, TResult> selector)
        {
            return Linq.Select(source, selector);
        }

        public static IEnumerable<T> Where<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            return Linq.Where(source, predicate);
        }

        public static List<T> ToList<T>(this IEnumerable<T> source)
        {
            return Linq.ToList(source);
        }

        public static T[] ToArray<T>(this IEnumerable<T> source)
        {
            return Linq.ToArray(source);
        }

        public static IEnumerable<T> Concat<T>(this IEnumerable<T> first, IEnumerable<T> second)
        {
            return Linq.Concat(first, second);
        }

        public static int Count<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            return Linq.Count(source, predicate);
        }

        public static bool All<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            return Linq.All(source, predicate);
        }

        public static bool Contains<T>(this IEnumerable<T> source, T value)
        {
            return Linq.Contains(source, value);
        }

        public static T FirstOrDefault<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            return Linq.FirstOrDefault(source, predicate);
        }

        public static T Last<T>(this IEnumerable<T> source)
        {
            return Linq.Last(source);
        }

        public static IEnumerable<T> Cast<T>(this IEnumerable source)
        {
            return Linq.Cast<T>(source);
        }

        public static TAccumulate Aggregate<TSource, TAccumulate>(this IEnumerable<TSource> source, TAccumulate seed, Func<TAccumulate, TSource, TAccumulate> func)
        {
            return Linq.Aggregate(source, seed, func);
        }
    }
}
