/*
 * Vector helpers for dropping or adding the z component, exact xy comparison, projection, a
 * full-circle direction angle and parsing vectors from text.
 */
using System.Globalization;
using UnityEngine;

namespace SyroLio.Utils
{
	public static class VectorUtils
	{
		#region Conversion
		public static Vector2 ToVector2(this Vector3 vector)
		{
			return new Vector2(vector.x, vector.y);
		}
		
		public static Vector3 ToVector3(this Vector2 vector)
		{
			return new Vector3(vector.x, vector.y, 0);
		}
		#endregion
		
		/// <summary>
		/// Compares with exact float equality and no tolerance; the Vector3 overload ignores z.
		/// </summary>
		public static bool EqualsByVector2(this Vector2 vector, Vector2 anotherVector)
		{
			return vector.x.Equals(anotherVector.x) && vector.y.Equals(anotherVector.y);
		}
		
		public static bool EqualsByVector2(this Vector3 vector, Vector2 anotherVector)
		{
			return vector.x.Equals(anotherVector.x) && vector.y.Equals(anotherVector.y);
		}
		
		public static Vector2 Project2(Vector2 vector, Vector2 onNormal, out float num)
		{
			// num first holds the squared length of onNormal; below float.Epsilon the method
			// returns zero and num keeps that value. Otherwise num becomes the scale factor, so
			// projecting (2,3) onto (1,0) gives num 2 and (2,0).
			num = Vector2.Dot(onNormal, onNormal);
			
			if (num < float.Epsilon)
			{
				return Vector2.zero;
			}
			
			num = Vector2.Dot(vector, onNormal) / num;
			
			return onNormal * num;
		}
		
		public static float Angle(Vector3 from, Vector3 to)
		{
			// Vector3.Angle returns 0 to 180 degrees. A target below from is mirrored, so the
			// result runs 0 to 360 counterclockwise from +x; a target straight down gives 270.
			var angle = Vector3.Angle(Vector3.right, to - from);
			
			if (to.y - from.y < 0)
				angle = 360 - angle;
			
			return angle;
		}
		
		public static Vector2 ParseVector2(string strVector)
		{
			// Brackets, braces and spaces are removed first, so "(1.5, 2)" becomes "1.5,2"; fewer
			// than two parts gives zero, and extra parts are ignored.
			strVector = PrepareStringForVector(strVector);
			
			var sstrVector = strVector.Split(',');
			
			if (sstrVector.Length < 2)
				return Vector2.zero;
			
			return new Vector2(float.Parse(sstrVector[0], CultureInfo.InvariantCulture),
			                   float.Parse(sstrVector[1], CultureInfo.InvariantCulture));
		}
		
		public static Vector3 ParseVector3(string strVector)
		{
			strVector = PrepareStringForVector(strVector);
			
			var sstrVector = strVector.Split(',');
			
			if (sstrVector.Length < 3)
				return Vector3.zero;
			
			return new Vector3(float.Parse(sstrVector[0], CultureInfo.InvariantCulture),
			                   float.Parse(sstrVector[1], CultureInfo.InvariantCulture),
			                   float.Parse(sstrVector[2], CultureInfo.InvariantCulture));
		}
		
		private static string PrepareStringForVector(string strVector)
		{
			strVector = strVector.Replace("(", string.Empty);
			strVector = strVector.Replace(")", string.Empty);
			strVector = strVector.Replace(" ", string.Empty);
			strVector = strVector.Replace("{", string.Empty);
			strVector = strVector.Replace("}", string.Empty);
			
			return strVector;
		}
	}
}
