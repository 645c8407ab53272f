/*
 * Renders the capture camera offscreen into a 1024-pixel-wide image that keeps the screen's
 * aspect, writes it as PNG under persistentDataPath/CAPTURE, and hands the photo's texture to
 * Interfejs.
 */
using System.IO;
using UnityEngine;

public class CaptureCam : MonoBehaviour {

	// The photo to save, send or share: the room screen shows it.
	public void CaptureScreen()
	{
		Texture2D texture = Capture("room.png");
		GameObject.Find("Interfejs").GetComponent<Interfejs>().Captured(Screen.width, Screen.height, texture);
	}

	// The room's own picture.
	public void CaptureScreenOnExit()
	{
		// Each room gets one file, such as rd3.png for room 3, and each exit or pause overwrites
		// it.
		Capture("rd" + Interfejs.SelectedRoom + ".png");
	}

	public void CaptureScreenOnPause()
	{
		Capture("rd" + Interfejs.SelectedRoom + ".png");
	}

	Texture2D Capture(string fileName)
	{
		// On a 1280×720 screen, 1024 × 720 / 1280 gives 576 rows.
		int height = Mathf.FloorToInt(1024 * Screen.height / (float)Screen.width);
		Camera cam = GetComponent<Camera>();
		cam.targetTexture = RenderTexture.GetTemporary(1024, height, 24);
		cam.Render();
		RenderTexture.active = cam.targetTexture;
		Texture2D texture = new Texture2D(1024, height);
		texture.ReadPixels(new Rect(0, 0, 1024, height), 0, 0);
		texture.Apply();
		RenderTexture.active = null;
		RenderTexture.ReleaseTemporary(cam.targetTexture);
		cam.targetTexture = null;

		string folder = Application.persistentDataPath + "/CAPTURE";
		Directory.CreateDirectory(folder);
		File.WriteAllBytes(folder + "/" + fileName, texture.EncodeToPNG());
		return texture;
	}
}
