// Stand-in for the phone's share sheet and gallery (Share), a device that is not rebuilt: what would be shared is printed,
// and the gallery is a folder under persistentDataPath.
using System.IO;
using UnityEngine;

public static class Share
{
	public static void ShareScreenshot(string path)
	{
		Debug.Log("Share: " + path);
	}

	public static string ReturnGalleryFolder()
	{
		return Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "Gallery")).FullName;
	}

	public static void RefreshGalleryFolder(string path)
	{
		Debug.Log("Gallery refreshed: " + path);
	}
}
