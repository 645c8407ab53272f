/*
 * Runs the interior scene's UI: a group menu and an item menu that swap places, a horizontal strip
 * of item buttons, and overlay panels for the alert, share, shop and info messages. Panels open by
 * moving their anchoredPosition to zero and close by moving it back to hidePos, so they stay
 * active the whole time. Item buttons are built from MenuItems data and icon sprites loaded in
 * Start, kept in itemButtons for reuse, and parked under HiddenBtns when the group menu returns. A
 * native element from NativePoolHolder is placed in the second slot of the strip. Escape closes
 * the topmost open overlay, and when none is open it saves the furniture, captures the screen and
 * loads the room selection scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Facebook.Unity;

public class Interfejs : MonoBehaviour
{
	private MenuItems mi = new MenuItems();
	private Furniture furniture;
	public Transform btnPref;
	private Transform scrollContent;
	private ScrollRect scrollMeni;

	public GameObject btnSend;

	public Transform nativePref;

	private float scrollContentSize;

	private CanvasGroup MENI_GRUPE;
	private CanvasGroup MENI_ITEMI;
	private CanvasGroup HiddenBtns;

	private RectTransform MenuInfo;
	private RectTransform ALERT;
	private RectTransform MenuShare;
	private RectTransform MenuShop;

	private bool bMenuShare = false;
	private bool bAlert = false;
	private bool bMenuInfo = false;

	private FB_Utils fbUtils;
	private Text txtInfo;

	private AudioSystem audio;

	public Sprite[] ItemiSprites;

	private float btnWidth = 80;
	private int SelectedMenu = 3;
	private float btnMenuCount = 16;
	private float btnScrollWidth = 100;

	/// <summary>
	/// Off-canvas position used to hide panels without deactivating them.
	/// </summary>
	private Vector2 hidePos = new Vector2(10000, 10000);

	private float scaleFactor = 1;

	private List<Transform> itemButtons = new List<Transform>();
	private List<Transform> nativeButtons = new List<Transform>();

	private float horPosSetVal = -1;
	private float horPosStartVal = -1;

	/// <summary>
	/// Starts above 1 so Update's scroll animation stays idle until a scroll button resets it to 0.
	/// </summary>
	private float scrollTime = 1.1f;
	private Transform nativeHolder;

	public static int SelectedRoom = 0;

	public static bool bSplash = false;

	void Awake()
	{
		// bSplash is static, so the splash scene loads only on the first Awake in the process;
		// later loads of this scene skip it.
		if(!bSplash)
		{
			bSplash = true;
			SceneManager.LoadScene("splashScreen");
		}
	}

	void Start ()
	{
		furniture = transform.GetComponent<Furniture>();
		MENI_GRUPE = GameObject.Find("MeniGrupe").transform.GetComponent<CanvasGroup>();
		MENI_ITEMI = GameObject.Find("MeniItemi").transform.GetComponent<CanvasGroup>();
		HiddenBtns = GameObject.Find("HiddenBtns").transform.GetComponent<CanvasGroup>();

		nativeHolder = GameObject.Find ("NativePoolHolder").GetComponent<Transform> ();

        // Runs before audio is looked up further down, which is why btnMainMenu checks audio for
        // null.
        btnMainMenu();

		scrollMeni = GameObject.Find("ScrollMeni").transform.GetComponent<ScrollRect>();
		scrollMeni.horizontalNormalizedPosition = 0;

		scrollContent = GameObject.Find("scrollContent").transform;


		ALERT = GameObject.Find("Alert").GetComponent<RectTransform>();
		ALERT.anchoredPosition = hidePos;

		MenuShare = GameObject.Find("MenuShare").GetComponent<RectTransform>();
		MenuShare.anchoredPosition = hidePos;

		MenuShop = GameObject.Find("MenuShop").GetComponent<RectTransform>();
		MenuShop.anchoredPosition = hidePos;


		MenuInfo = GameObject.Find("MenuInfo").GetComponent<RectTransform>();
		MenuInfo.anchoredPosition = hidePos;

		txtInfo = GameObject.Find("txtInfo").GetComponent<Text>();


		fbUtils = GameObject.Find("FB").GetComponent<FB_Utils>();

		ItemiSprites = Resources.LoadAll<Sprite>("MenuItems/ikone");

		audio = GameObject.Find("AUDIO").GetComponent<AudioSystem>();
    }


    private void ShowItemsMenu()
	{
		MENI_ITEMI.interactable = true;
		MENI_GRUPE.interactable = false;

		MENI_ITEMI.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
		MENI_GRUPE.GetComponent<RectTransform>().anchoredPosition = hidePos;



		Dictionary<string, MenuItemData> items = mi.ReturnMenu(SelectedMenu);

		// Builds the key prefix, e.g. SelectedMenu 3 gives "M03_" and keys "M03_01" upward; the
		// dictionary indexer below throws if any key from 01 to items.Count is missing.
		string menuBtnName = "M" + SelectedMenu.ToString().PadLeft(2, '0') + "_";

		btnMenuCount = items.Count;

		// Width of the scroll content in canvas units: each button plus 240 extra per three
		// buttons, e.g. 6 items give 80*6 + 2*240 = 960.
		scrollContentSize = (btnWidth * btnMenuCount) + ((btnMenuCount / 3) * (btnWidth*3f));

		scaleFactor = GameObject.Find ("Canvas").GetComponent<Canvas> ().scaleFactor;

		scrollMeni.horizontalNormalizedPosition = 0;

		for(int i = 1; i <= items.Count; i++)
		{
			MenuItemData el = items[menuBtnName + i.ToString().PadLeft(2, '0')];


			//INJECT NATIVE
			if(i==2)
			{
				// Just before the second item's button, one native element joins the strip: a
				// random child of the pool if one is there, otherwise a new instance that is
				// recorded in nativeButtons so HideNative can return it later.
				if(nativeHolder.childCount > 0)
				{
					int rnd = Random.Range(0, nativeHolder.childCount);
					Transform com = nativeHolder.GetChild(rnd);
					com.SetParent(scrollContent, false);
				}
				else
				{
					Transform komNat = GameObject.Instantiate(nativePref);
					komNat.SetParent(scrollContent, false);

					nativeButtons.Add(komNat);
				}
			}

			//CREATE BTN
			if(i < itemButtons.Count)
			{
				bool bSet = false;

				foreach(Sprite s in ItemiSprites)
				{
					if(bSet)
						break;

					if(s.name == el.ButtonImgName)
					{
						Transform btnF = itemButtons[i];
						// Re-parenting appends the button at the end of scrollContent, so the
						// strip follows the loop order.
						btnF.SetParent(scrollContent);
						btnF.GetComponent<Image>().sprite = s;
						btnF.GetComponent<RectTransform>().localScale = Vector3.one;
						btnF.name = menuBtnName + i.ToString().PadLeft(2, '0');
						bSet = true;
						// Reused buttons still carry the previous menu's click handler, so it is
						// cleared before a new one is added.
						btnF.GetComponent<Button>().onClick.RemoveAllListeners();

						if(el.Locked)
						{
							// Locked items get a grey, half-transparent tint, and clicking them
							// only plays a sound.
							btnF.GetComponent<Image>().color = new Color(200f/255f, 200f/255f, 200f/255f, 150f/255f);
							btnF.GetComponent<Button>().onClick.AddListener(() => btnLockedItemClicked());
						}
						else
						{
							btnF.GetComponent<Image>().color = Color.white;
							// btnF is declared inside the loop, so each lambda captures its own
							// button; btnItemClicked reads the button's name to identify the item.
							btnF.GetComponent<Button>().onClick.AddListener(() => btnItemClicked(btnF));
						}
					}
				}

				// If no sprite matches the item's image name, no button is placed for it and only
				// a log line is written.
				if(!bSet)
				{
					Debug.Log("GRESKA: " + i);
				}

			}
			else
			{

				bool bSet = false;

				foreach(Sprite s in ItemiSprites)
				{
					if(bSet)
						break;

					// Names are trimmed on this path, while the reuse path compares them exactly.
					if(s.name.Trim() == el.ButtonImgName.Trim())
					{
						Transform btnComponent = GameObject.Instantiate(btnPref);
						btnComponent.SetParent(scrollContent);
						btnComponent.GetComponent<Image>().sprite = s;
						btnComponent.GetComponent<RectTransform>().localScale = Vector3.one;
						btnComponent.name = menuBtnName + i.ToString().PadLeft(2, '0');
						bSet = true;

						if(el.Locked)
						{
							btnComponent.GetComponent<Image>().color = new Color(200f/255f, 200f/255f, 200f/255f, 150f/255f);
							btnComponent.GetComponent<Button>().onClick.AddListener(() => btnLockedItemClicked());
						}
						else
						{
							btnComponent.GetComponent<Image>().color = Color.white;
							btnComponent.GetComponent<Button>().onClick.AddListener(() => btnItemClicked(btnComponent));
						}

						itemButtons.Add(btnComponent);
					}
				}


				if(!bSet)
				{
					Debug.Log("GRESKA: " + i);
				}

			}
		}

		MENI_ITEMI.alpha = 1;
		MENI_GRUPE.alpha = 0;
	}

	void HideNative()
	{
		// Returns native elements to the pool so the next ShowItemsMenu can pick one again;
		// destroyed entries are skipped.
		foreach(Transform t in nativeButtons)
		{
			if(t != null)
				t.SetParent(nativeHolder, false);
		}

	}

    // Update is called once per frame
    void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			audio.PlayBtnClick();

			// Only one overlay closes per press, checked in the order share, alert, info.
			if(bMenuShare)
				btnMenuShareCloseClick();
			else if(bAlert)
				btnAlertOKClick();
			else if(bMenuInfo)
				btnInfoOKClick();
			else
				btnBackClick();
		}

		// Animates over about half a second (scrollTime grows by 2 per second): position = start +
		// delta * t, clamped to [0,1].
		if(scrollTime <= 1)
		{
			scrollTime += Time.deltaTime * 2;
			scrollMeni.horizontalNormalizedPosition = horPosStartVal + horPosSetVal * scrollTime;

			if(scrollMeni.horizontalNormalizedPosition < 0)
				scrollMeni.horizontalNormalizedPosition = 0;
			
			if(scrollMeni.horizontalNormalizedPosition > 1)
				scrollMeni.horizontalNormalizedPosition = 1;
		}
	}

	public void btnScrollLeft()
	{
		audio.PlayBtnClick();

		scrollTime = 0;

		horPosStartVal = scrollMeni.horizontalNormalizedPosition;

		// The step is one visible page in normalized units: visible width (screen minus two scroll
		// buttons and a 100 px margin) divided by the overflow. For example, Screen.width 1280 and
		// scale 1 give 980; content of 1960 gives 980/980 = 1. The step is negative to move left.
		horPosSetVal = -((Screen.width - (2 * btnScrollWidth + 100) * scaleFactor) / (scrollContentSize * scaleFactor - (Screen.width - (2 * btnScrollWidth + 100) * scaleFactor)));
	}


	public void btnScrollRight()
	{
		audio.PlayBtnClick();


		scrollTime = 0;

		horPosStartVal = scrollMeni.horizontalNormalizedPosition;

		// Same page step as btnScrollLeft, but positive, so it moves right.
		horPosSetVal = ((Screen.width - (2 * btnScrollWidth + 100) * scaleFactor) / (scrollContentSize * scaleFactor - (Screen.width - (2 * btnScrollWidth + 100) * scaleFactor)));
	}

	public void btnMainMenu()
	{
		if(audio != null)
			audio.PlayBtnClick();

		MENI_ITEMI.interactable = false;
		MENI_GRUPE.interactable = true;

		MENI_ITEMI.alpha = 0;
		MENI_GRUPE.alpha = 1;

		MENI_ITEMI.GetComponent<RectTransform>().anchoredPosition = hidePos;
		MENI_GRUPE.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

		HideNative();

		// Parks every pooled item button under HiddenBtns at the origin, so ShowItemsMenu can
		// re-parent it later.
		foreach(Transform t in itemButtons)
		{
			t.SetParent(HiddenBtns.transform);
			t.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
		}
    }

	public void btnGroupSelected(string btnName)
	{
		audio.PlayBtnClick();

		// Drops the first character and parses the rest, e.g. "M05" gives 5. On failure TryParse
		// sets SelectedMenu to 0 and the item menu is not shown.
		if(int.TryParse(btnName.Remove(0, 1), out SelectedMenu))
		{
			ShowItemsMenu();
		}

		// The ad request is made whether or not parsing succeeded.
		ZenvirixCMS.Instance.ShowAd("Click");
	}

	public void btnItemClicked(Transform item)
	{
		audio.PlayBtnClick();

		// CreateItem gets the button name (e.g. "M03_02"), the menu number and the button's world
		// position; a false result opens the alert, and bAlert lets Escape close it.
		if(!furniture.CreateItem(item.name, SelectedMenu, item.position))
		{
			ALERT.anchoredPosition = Vector2.zero;
			bAlert = true;
		}
	}

	public void btnCloseShop()
	{
		audio.PlayBtnClick();

		MenuShop.anchoredPosition = hidePos;
	}

	public void btnLockedItemClicked()
	{
		audio.PlayBtnClick();
	}

	public void btnRestoreClick()
	{
		audio.PlayBtnClick();
		ZenvirixCMS.Instance.Restore();
	}

	public void btnBuyRemoveAdsClick()
	{
		audio.PlayBtnClick();
		ZenvirixCMS.Instance.BuyRemoveAds();
	}

	public void btnBuyUnlockAllItemsClick()
	{
		audio.PlayBtnClick();
		ZenvirixCMS.Instance.BuyUnlockAll();
	}

	public void btnBackClick()
	{		
        ZenvirixCMS.Instance.ShowBanner("Banner");

        audio.PlayBtnClick();
		ClickCounter.ClickedOnBtn();

		ClickCounter.BackBtnIgra();

		// The screen is captured before the delayed save and scene change in Back.
		GameObject.Find("ScreenCaptureCam").GetComponent<CaptureCam>().CaptureScreenOnExit();

		StartCoroutine(Back());
		
	}

	public void btnAlertOKClick()
	{
		audio.PlayBtnClick();
		ClickCounter.ClickedOnBtn();

		ALERT.anchoredPosition = hidePos;
		bAlert = false;
	}







	void OnApplicationPause(bool pauseStatus)
	{
		// Only pausing saves and captures; resuming does nothing here.
		if(pauseStatus)
		{
			furniture.Save();
			GameObject.Find("ScreenCaptureCam").GetComponent<CaptureCam>().CaptureScreenOnPause();
		}
	}

	void OnApplicationFocus(bool hasFocus)
	{
		if(hasFocus)
		{
		}
	}

	IEnumerator Back()
	{
		// The short waits split the click, the save and the scene load across frames.
		yield return new WaitForSeconds(0.1f);
		furniture.Save();

		yield return new WaitForSeconds(0.1f);

		ZenvirixCMS.Instance.InitializeLoading("room_select", "Back", true);
	}


	public void btnShareRoomClick()
	{
		audio.PlayCameraClick();
		ClickCounter.ClickedOnBtn();
		ClickCounter.JustSharedPhoto();

		GameObject.Find("ScreenCaptureCam").GetComponent<CaptureCam>().CaptureScreen();

        ZenvirixCMS.Instance.ShowAd("Photo");
        ZenvirixCMS.Instance.ShowBanner("Banner");
	}

	public void Captured(int tw, int th, Texture2D texture)
	{
		// Always opens the share panel, but shows the texture only if the capture file exists on
		// disk.
		MenuShare.anchoredPosition = Vector2.zero;
		bMenuShare = true;

		string capturedPath = Application.persistentDataPath + "/CAPTURE/room.png";

		if(System.IO.File.Exists(capturedPath))
		{
			// The sprite is 1024 wide, with height scaled by the capture's aspect, e.g. tw 1920
			// and th 1080 give 576.
			Sprite shot = Sprite.Create(texture,  new Rect(0, 0, 1024, Mathf.FloorToInt(1024 * th / (float)tw)),  new Vector2(0.5f, 0.5f), 1f);

			Image img = GameObject.Find("capturedImage").GetComponent<Image>();
			img.sprite = shot;
			img.color = Color.white;
		}
	}



	public void btnSendCick()
	{
		audio.PlayBtnClick();
		ClickCounter.ClickedOnBtn();

		Share.ShareScreenshot(Application.persistentDataPath + "/CAPTURE/room.png");

		MenuShare.anchoredPosition = hidePos;
		bMenuShare = false;
	}

	public void btnSaveCick()
	{
		audio.PlayBtnClick();
		ClickCounter.ClickedOnBtn();

		string path = Share.ReturnGalleryFolder();
		
		if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			path = Application.persistentDataPath;
		}

		// With an empty gallery path nothing is moved and no message is shown, though the panel
		// still closes.
		if(path != string.Empty)
		{
			path += "/room_" + System.DateTime.Now.ToString("yyyyMMdd_hhmmss") + ".png";

			string capturedPath = Application.persistentDataPath + "/CAPTURE/room.png";

			try
			{
				// Moving removes the file from CAPTURE; the success or error message also closes
				// the share panel.
				System.IO.File.Move(capturedPath, path);
				ShowMessageOK2();
			}
			catch(System.Exception e)
			{
				Debug.Log(e.Message);
				ShowMessageError2();
			}
		}

		MenuShare.anchoredPosition = hidePos;
		bMenuShare = false;
		Share.RefreshGalleryFolder(path);

		ZenvirixCMS.Instance.ShowAd("Save");
	}

	public void btnMenuShareCloseClick()
	{
		audio.PlayBtnClick();
		ClickCounter.ClickedOnBtn();

		MenuShare.anchoredPosition = hidePos;
		bMenuShare = false;

		ZenvirixCMS.Instance.HideBanner();
	}

	public void btnFBShareCick()
	{
		audio.PlayBtnClick();
		ClickCounter.ClickedOnBtn();

		// When not logged in, this click only starts the login; sharing needs another click.
		if(!FB.IsLoggedIn)
		{
			fbUtils.CallFBLogin();
		}
		else
		{
			fbUtils.ShareScreenOnFB();
		}

		ZenvirixCMS.Instance.ShowAd("Share");
	}

	public void ShowMessageOK()
	{
		// Closing the share panel also hides the banner before the info panel opens; bMenuInfo
		// lets Escape or OK dismiss it.
		btnMenuShareCloseClick();

		MenuInfo.anchoredPosition = Vector2.zero;
		bMenuInfo = true;
		txtInfo.text = "PICTURE SHARED SUCCESSFULLY!";
	}

	public void ShowMessageOK2()
	{
		btnMenuShareCloseClick();

		MenuInfo.anchoredPosition = Vector2.zero;
		bMenuInfo = true;
		txtInfo.text = "PICTURE SAVED SUCCESSFULLY!";
	}

	public void ShowMessageError()
	{
		btnMenuShareCloseClick();

		MenuInfo.anchoredPosition = Vector2.zero;
		bMenuInfo = true;
		txtInfo.text = "PROBLEM WITH SHARING PICTURE.";
	}

	public void ShowMessageError2()
	{
		btnMenuShareCloseClick();

		MenuInfo.anchoredPosition = Vector2.zero;
		bMenuInfo = true;
		txtInfo.text = "PROBLEM WITH SAVING PICTURE.";
	}

	public void btnInfoOKClick()
	{
		audio.PlayBtnClick();
		ClickCounter.ClickedOnBtn();

		MenuInfo.anchoredPosition = hidePos;
		bMenuInfo = false;
	}
}
