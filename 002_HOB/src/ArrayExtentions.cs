/*
 * Reverse yields the array's items last-to-first by pushing them onto a Stack, which enumerates in
 * LIFO order.
 */
using System.Collections.Generic;

public static class ArrayExtentions {
    public static IEnumerable<T> Reverse<T>(this T[] input) {
        return new Stack<T>(input);
    }
}
