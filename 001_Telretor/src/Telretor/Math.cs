using UnityEngine;

namespace Telretor
{
	/// <summary>
	/// Number helpers for the game. Random draws come from Unity's generator.
	/// </summary>
	public static class Math
	{
		/// <summary>
		/// Both bounds are included: Random(0, 7) gives one of 0..7, so Random(0, Count - 1) is a
		/// valid list index.
		/// </summary>
		public static int Random (int min, int max)
		{
			return UnityEngine.Random.Range (min, max + 1);
		}

		public static float Random (double min, double max)
		{
			return UnityEngine.Random.Range ((float)min, (float)max);
		}

		/// <summary>
		/// True with the given chance in percent: Probably(20) holds about one time in five.
		/// </summary>
		public static bool Probably (double percent)
		{
			return Random (0.0, 100.0) < percent;
		}

		/// <summary>
		/// Clamps the value to min..max.
		/// </summary>
		public static float Range (float value, float min, float max)
		{
			return value < min ? min : (value > max ? max : value);
		}

		public static int Min (int a, int b)
		{
			return System.Math.Min (a, b);
		}

		public static int Max (int a, int b)
		{
			return System.Math.Max (a, b);
		}

		public static double Max (double a, double b)
		{
			return System.Math.Max (a, b);
		}

		public static float Abs (float value)
		{
			return System.Math.Abs (value);
		}

		public static double Pow (double value, double power)
		{
			return System.Math.Pow (value, power);
		}

		/// <summary>
		/// t is clamped to 0..1, so a factor that keeps falling below 0 gives a, never less.
		/// </summary>
		public static double Lerp (double a, double b, double t)
		{
			return a + (b - a) * (t < 0 ? 0 : (t > 1 ? 1 : t));
		}

		public static double Sin (double angle)
		{
			return System.Math.Sin (angle);
		}

		public static double Cos (double angle)
		{
			return System.Math.Cos (angle);
		}

		public static double Atan2 (double y, double x)
		{
			return System.Math.Atan2 (y, x);
		}

		public static double Rad2Deg (double radians)
		{
			return radians * 180.0 / System.Math.PI;
		}
	}
}
