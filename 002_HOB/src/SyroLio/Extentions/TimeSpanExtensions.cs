/*
 * Formats a duration with two-digit fields, adding an hours field from one hour up, with days
 * folded into the hours. For example, 1h 5m 3s gives 01:05:03 and 90 seconds gives 01:30.
 */
using System;

namespace SyroLio.Extentions {
    public static class TimeSpanExtensions {
        public static string ToTimeString(this TimeSpan timeSpan) {
            if (timeSpan.TotalHours >= 1) {
                return String.Format("{0}:{1}:{2}", FormatTimeInt((int)timeSpan.TotalHours), FormatTimeInt(timeSpan.Minutes), FormatTimeInt(timeSpan.Seconds));
            }
            return String.Format("{0}:{1}", FormatTimeInt(timeSpan.Minutes), FormatTimeInt(timeSpan.Seconds));
        }

        private static string FormatTimeInt(int value) {
            return String.Format("{0}{1}", (value >= 10) ? String.Empty : "0", value);
        }
    }
}
