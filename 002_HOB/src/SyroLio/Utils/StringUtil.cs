/*
 * String helpers for splitting on a whole substring, shortening text with an ellipsis, cutting
 * text between markers and capitalising the first letter.
 */
using System;
using UnityEngine;

namespace SyroLio.Utils
{
	public static class StringUtil
	{
		public static string[] Split(string strValue, string splitValue)
		{
			return strValue.Split(new string[] {splitValue}, StringSplitOptions.None);
		}

		public static string SplitStringByMaxChars(string strValue, int maxChars)
		{
			// Text longer than maxChars keeps its first maxChars characters plus "...", so
			// "abcdefgh" with 5 gives "abcde..."; shorter text is returned unchanged.
			maxChars += "...".Length;

			if (strValue.Length + "...".Length > maxChars)
			{
				strValue = strValue.Substring(0, maxChars - "...".Length) + "...";
			}

			return strValue;
		}

		public static string SplitStringByStartEnd(string strValue, string start, string end)
		{
			// Keeps what follows the last start marker, then what precedes the first end marker,
			// so "a[b]c[d]e" with "[" and "]" gives "d"; a missing marker skips its step.
			if (strValue.Contains(start))
			{
				var splitted = strValue.Split(new string[] {start}, StringSplitOptions.None);
				
				strValue = splitted[splitted.Length - 1];
			}
			
			if (strValue.Contains(end))
			{
				var splitArray = strValue.Split(new string[] {end}, StringSplitOptions.None);
				
				strValue = splitArray[0];
			}
			
			return strValue;
		}

		public static string UppercaseFirstLetter(string value)
		{
			if (string.IsNullOrEmpty(value) || value.Length == 0)
			{
				return value;
			}
			
			if (value.Length == 1)
			{
				return value.ToUpper();
			}
			
			return string.Format("{0}{1}", value.Substring(0, 1).ToUpper(), value.Substring(1, value.Length - 1));
		}
	}
}
