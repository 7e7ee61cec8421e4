using System.Runtime.InteropServices;
using UnityEngine;

namespace Telretor
{
	namespace Platform
	{
		public class Telbetor
		{
			#region IOS functions

			[DllImport("__Internal", CharSet = CharSet.Ansi)]
			private static extern void Telbetor_ShowPromotion();

			[DllImport("__Internal", CharSet = CharSet.Ansi)]
			private static extern void Telbetor_HidePromotion();

			[DllImport("__Internal", CharSet = CharSet.Ansi)]
			private static extern void Telbetor_ShowSquare(float x, float y);

			[DllImport("__Internal", CharSet = CharSet.Ansi)]
			private static extern void Telbetor_HideSquare();

			[DllImport("__Internal", CharSet = CharSet.Ansi)]
			private static extern void Telbetor_FetchPromotion();

			[DllImport("__Internal", CharSet = CharSet.Ansi)]
			private static extern void Telbetor_FetchSquare();

			[DllImport("__Internal", CharSet = CharSet.Ansi)]
			private static extern bool Telbetor_IsPromotionAvailable();

			[DllImport("__Internal", CharSet = CharSet.Ansi)]
			private static extern bool Telbetor_IsSquareAvailable();

			#endregion

			#region Public functions

			public static void ShowPromotion()
			{
			#if UNITY_ANDROID && !UNITY_EDITOR
				AndroidJavaClass java = new AndroidJavaClass("com.telbetor.promotion.Unity3d.Unity3dHelper");

				java.CallStatic("showPromotion");
			#endif
			}

			public static void ShowSquare(double x, double y)
			{
			}

			public static void HidePromotion()
			{
			}

			public static void HideSquare()
			{
			}

			public static void FetchPromotion()
			{
			}

			public static void FetchSquare()
			{
			}

			public static bool IsPromotionAvailable()
			{
				return true;
			}

			public static bool IsSquareAvailable()
			{
				return false;
			}

			#endregion
		}
	}
}
