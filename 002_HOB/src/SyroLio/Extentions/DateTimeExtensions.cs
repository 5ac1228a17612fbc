/*
 * Week bounds for a date: StartOfWeek steps back to the chosen first weekday at midnight, and
 * EndOfWeek is seven days after that.
 */
using System;

namespace SyroLio.Extentions {
    public static class DateTimeExtensions {
        public static DateTime EndOfWeek(this DateTime dt, DayOfWeek startOfWeek) {
            return StartOfWeek(dt, startOfWeek).AddDays(7);
        }

        public static DateTime StartOfWeek(this DateTime dt, DayOfWeek startOfWeek) {
            // Enum values subtract as numbers: a Wednesday (3) with a Monday start (1) goes back 2
            // days, while a Sunday (0) gives -1, which becomes 6.
            int diff = dt.DayOfWeek - startOfWeek;

            if (diff < 0) {
                diff += 7;
            }

            return dt.AddDays(-1 * diff).Date;
        }
    }
}
