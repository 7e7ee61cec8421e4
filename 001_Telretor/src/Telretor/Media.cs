using System;
using System.IO;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Runtime.InteropServices;

namespace Telretor
{
	#region Platform namespace

	namespace Platform
	{
		public class Media
		{
			#region Platform variables

			private static Texture2D screenshotBuffer;

			#endregion

			#region IOS functions

			[DllImport("__Internal", CharSet = CharSet.Ansi)]
			private static extern void Media_OpenStore(string id, string bundle);

			[DllImport("__Internal", CharSet = CharSet.Ansi)]
			private static extern void Media_OpenReview(string id, string bundle);

			[DllImport("__Internal", CharSet = CharSet.Ansi)]
			private static extern void Media_OpenLink(string id);

			[DllImport("__Internal", CharSet = CharSet.Ansi)]
			private static extern void Media_OpenApplication(string id, string bundle);

			[DllImport("__Internal", CharSet = CharSet.Ansi)]
			private static extern void Media_OpenTwitter(string id, string name);

			[DllImport("__Internal", CharSet = CharSet.Ansi)]
			private static extern void Media_OpenFacebook(string id);

			[DllImport("__Internal", CharSet = CharSet.Ansi)]
			private static extern void Media_OpenInstagram(string id);

			[DllImport("__Internal", CharSet = CharSet.Ansi)]
			private static extern void Media_OpenYoutube(string id);

			#endregion

			#region Public functions

			/// <summary>
			/// Opens application in market.
			/// </summary>
			public static void OpenStore()
			{
				OpenStore(Settings.GetApplicationID(), Settings.GetApplicationBundle());
			}

			/// <summary>
			/// Opens application in market.
			/// </summary>
			/// <param name="id">Application unique identificator.</param>
			/// <param name="bundle">Application bundle (Android).</param>
			public static void OpenStore(string id, string bundle)
			{
				#if UNITY_ANDROID && !UNITY_EDITOR
				AndroidJavaClass java = new AndroidJavaClass("com.telretor.media.Media");

				java.CallStatic("OpenStore", id, bundle);
				#endif
			}

			/// <summary>
			/// Opens application in market for a review.
			/// </summary>
			public static void OpenReview()
			{
				if (Storage.GetBool("media.review") == false)
				{
					Storage.SetBool("media.review", true);
					Storage.Save();

					OpenStore();
				}

				else
				{
					OpenStore();
				}
			}

			/// <summary>
			/// Opens mail client.
			/// </summary>
			public static void OpenMail()
			{
			}

			/// <summary>
			/// Opens a specific link.
			/// </summary>
			/// <param name="link">Link.</param>
			public static void OpenLink(string link)
			{
				#if UNITY_ANDROID && !UNITY_EDITOR
				AndroidJavaClass java = new AndroidJavaClass("com.telretor.media.Media");

				java.CallStatic("OpenLink", link);
				#endif
			}

			/// <summary>
			/// Opens application.
			/// </summary>
			/// <param name="id">Application unique identificator.</param>
			/// <param name="bundle">Application bundle (Android).</param>
			public static void OpenApplication(string id, string bundle)
			{
				#if UNITY_ANDROID && !UNITY_EDITOR
				AndroidJavaClass java = new AndroidJavaClass("com.telretor.media.Media");

				java.CallStatic("OpenApplication", id, bundle);
				#endif
			}

			/// <summary>
			/// Opens application Twitter page.
			/// </summary>
			/// <param name="id">Page unique ID.</param>
			/// <param name="name">Page name.</param>
			public static void OpenTwitter(string id, string name)
			{
				#if UNITY_ANDROID && !UNITY_EDITOR
				AndroidJavaClass java = new AndroidJavaClass("com.telretor.media.Media");

				java.CallStatic("OpenTwitter", id, name);
				#endif
			}

			/// <summary>
			/// Opens application Facebook page.
			/// </summary>
			/// <param name="id">Page unique ID.</param>
			public static void OpenFacebook(string id)
			{
				#if UNITY_ANDROID && !UNITY_EDITOR
				AndroidJavaClass java = new AndroidJavaClass("com.telretor.media.Media");

				java.CallStatic("OpenFacebook", id);
				#endif
			}

			/// <summary>
			/// Opens application Instagram page.
			/// </summary>
			/// <param name="id">Page unique ID.</param>
			public static void OpenInstagram(string id)
			{
				#if UNITY_ANDROID && !UNITY_EDITOR
				AndroidJavaClass java = new AndroidJavaClass("com.telretor.media.Media");

				java.CallStatic("OpenInstagram", id);
				#endif
			}

			/// <summary>
			/// Opens application Youtube page.
			/// </summary>
			/// <param name="id">Page unique ID.</param>
			public static void OpenYoutube(string id)
			{
				#if UNITY_ANDROID && !UNITY_EDITOR
				AndroidJavaClass java = new AndroidJavaClass("com.telretor.media.Media");

				java.CallStatic("OpenYoutube", id);
				#endif
			}

			/// <summary>
			/// Opens application Twitter page.
			/// </summary>
			public static void OpenTwitter()
			{
				OpenTwitter(Settings.GetTwitterID(Settings.Publisher.TELRETOR), Settings.GetTwitterName(Settings.Publisher.TELRETOR));
			}

			/// <summary>
			/// Opens application Facebook page.
			/// </summary>
			public static void OpenFacebook()
			{
				OpenFacebook(Settings.GetFacebookID(Settings.Publisher.TELRETOR));
			}

			/// <summary>
			/// Opens application Instagram page.
			/// </summary>
			public static void OpenInstagram()
			{
				OpenInstagram(Settings.GetInstagramID(Settings.Publisher.TELRETOR));
			}

			/// <summary>
			/// Opens application Youtube page.
			/// </summary>
			public static void OpenYoutube()
			{
				OpenYoutube(Settings.GetYoutubeID(Settings.Publisher.TELRETOR));
			}

			/// <summary>
			/// Opens publisher Twitter page.
			/// </summary>
			public static void OpenPublisherTwitter()
			{
				OpenTwitter(Settings.GetTwitterID(Settings.Publisher.NONE), Settings.GetTwitterName(Settings.Publisher.NONE));
			}

			/// <summary>
			/// Opens publisher Facebook page.
			/// </summary>
			public static void OpenPublisherFacebook()
			{
				OpenFacebook(Settings.GetFacebookID(Settings.Publisher.NONE));
			}

			/// <summary>
			/// Opens publisher Instagram page.
			/// </summary>
			public static void OpenPublisherInstagram()
			{
				OpenInstagram(Settings.GetInstagramID(Settings.Publisher.NONE));
			}

			/// <summary>
			/// Opens publisher Youtube page.
			/// </summary>
			public static void OpenPublisherYoutube()
			{
				OpenYoutube(Settings.GetYoutubeID(Settings.Publisher.NONE));
			}

			/// <summary>
			/// Changes application icon.
			/// </summary>
			/// <param name="id">Icon identificator.</param>
			public static void ChangeIcon(string id)
			{
			}

			/// <summary>
			/// Makes a screenshot from a specific camera.
			/// </summary>
			/// <param name="texture">Render texture to read.</param>
			/// <param name="onPrepare">Action to call before rendering.</param>
			/// <param name="onRender">Action to call for rendering.</param>
			/// <param name="onFinish">Action to call after rendering.</param>
			/// <param name="x">Screenshot X.</param>
			/// <param name="y">Screenshot Y.</param>
			public static void MakeScreenshot(RenderTexture texture, Action onPrepare, Action onRender, Action onFinish, float x, float y)
			{
				onPrepare();
				onRender();
				onFinish();

				RenderTexture.active = texture;

				if (screenshotBuffer == null || screenshotBuffer.width != texture.width || screenshotBuffer.height != texture.height)
				{
					screenshotBuffer = new Texture2D(texture.width, texture.height);
				}

				screenshotBuffer.ReadPixels(new Rect(x, y, texture.width, texture.height), 0, 0);
				screenshotBuffer.Apply();
			}

			public static void SaveScreenshot()
			{
				File.WriteAllBytes(Application.persistentDataPath + "/share.picture.png", screenshotBuffer.EncodeToPNG());
			}
			#endregion
		}

		#endregion
	}
}
