// Stand-in for ZenvirixCMS, the studio's ad and purchase manager, which is not rebuilt: the ads that would show are
// printed, and a purchase or restore answers unpaid and changes nothing.
using UnityEngine;
using UnityEngine.SceneManagement;

public class ZenvirixCMS
{
	static ZenvirixCMS instance;

	public static ZenvirixCMS Instance
	{
		get
		{
			if (instance == null)
				instance = new ZenvirixCMS();
			return instance;
		}
	}

	public string placementId = "TEST_PLACEMENT";

	string sceneAfterLoading;
	string loadingPlacement;

	public void ShowAd(string placement) { Debug.Log("Ad: " + placement); }
	public void ShowBanner(string placement) { Debug.Log("Banner: " + placement); }
	public void HideBanner() { Debug.Log("Banner hidden"); }

	public void Restore() { Unpaid("Restore"); }
	public void BuyRemoveAds() { Unpaid("RemoveAds"); }
	public void BuyUnlockAll() { Unpaid("UnlockAll"); }

	void Unpaid(string product)
	{
		Debug.Log("Purchase: " + product + ": not paid, no purchase made");
	}

	// Opens the scene "loading", whose AdInLoading calls ShowAdInLoading.
	public void InitializeLoading(string scene, string placement, bool showAd)
	{
		sceneAfterLoading = scene;
		loadingPlacement = placement;
		SceneManager.LoadScene("loading");
	}

	public void ShowAdInLoading()
	{
		Debug.Log("Ad in loading: " + loadingPlacement);
		SceneManager.LoadScene(sceneAfterLoading);
	}
}

// Stand-in for the ad manager's click counter: it counts.
public static class ClickCounter
{
	public static int clicks;
	public static int backs;
	public static int sharedPhotos;

	public static void ClickedOnBtn() { clicks++; }
	public static void BackBtnIgra() { backs++; }
	public static void JustSharedPhoto() { sharedPhotos++; }
}
