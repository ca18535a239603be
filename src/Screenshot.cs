/*
 * Saves a texture to the Android photo gallery through a Java plugin: the PNG bytes go to a
 * timestamped file in the temporary cache folder, the current activity, that path and two label
 * strings are passed to the plugin's static SavePhoto, and the file is deleted once the call
 * returns. LoadImageFromPhotoRoll only logs, and Capture does nothing.
 */
using UnityEngine;
using System;
using System.IO;

public class Screenshot : MonoBehaviour
{
	private static AndroidJavaObject i = null;
	private static AndroidJavaObject currentActivity = null;

	public static void LoadImageFromPhotoRoll( string gameObjectName )
	{
		Debug.Log("Disabled");
	}

	public static void SaveScreenshot (Texture2D texture)
	{
		/*
		 * We need to store the image somewhere local before we can send it to android to place
		 * in the photo gallery
		 */
		DateTime now = DateTime.Now;
		string nowString = now.Year + "-" + now.Day + "-" + now.Minute + "-" + now.Second + "-" + now.Millisecond;


		string temporarySavePath = Application.temporaryCachePath + "/photo" + nowString + ".png";

		Debug.Log ("Storing photo: " + temporarySavePath);

		byte[] bytes = texture.EncodeToPNG ();

		System.IO.File.WriteAllBytes (temporarySavePath, bytes);

		// Each using block disposes its Java class or object wrapper, releasing the JNI reference
		// after the call.
		using (AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject activity = unity.GetStatic <AndroidJavaObject> ("currentActivity"))
			{
				using (AndroidJavaClass cls = new AndroidJavaClass ("com.draletra.plugin.AndroidGallery"))
				{
					System.Object[] args = new System.Object[4] { activity, temporarySavePath, "Telvelix Builders", "Telvelix Builders" };
			
					Debug.Log ("Calling Plugin");
					cls.CallStatic ("SavePhoto",args);
				}
			}
		}

		Debug.Log ("Deleting temporary file: " + temporarySavePath);
		System.IO.File.Delete (temporarySavePath);
	}
	
	public static void Capture()
	{
	}
}
