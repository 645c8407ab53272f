/*
 * Drives a main-menu scene: on first wake it redirects once to a splash scene, then finds its
 * overlay panels under the Canvas, parks them offscreen and sets the settings icons from the audio
 * system, a saved alerts flag and the Facebook login state. Clicks arrive either through the
 * static BtnClick event, filtered by button name, or through public handlers. Each panel opens by
 * moving to the origin and setting its Animator's "bShowMenu" to true, and closes by clearing that
 * bool and starting a coroutine that re-hides it half a second later. The static BtnClick.bEnabled
 * flag is cleared while some panels open and set again by every hide coroutine, which blocks
 * event-driven clicks in the meantime.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using Facebook.Unity;

public class GlavniMeni : MonoBehaviour {

    /// <summary>
    /// Open-panel flags; Update reads them to pick which panel Escape closes, and the hide
    /// coroutines clear them.
    /// </summary>
    bool bMenuShop;
    bool bMenuSettings;
    bool bMenuTutorial;
    bool bMenuDailyRewards;

    /// <summary>
    /// Current tutorial page: 0, 1 or 2 shows that picture, and 3 closes the tutorial.
    /// </summary>
    int tutNo;

    RectTransform MenuSettings;
    RectTransform MenuShop;
    RectTransform MenuTutorial;
    RectTransform MenuDailyRewards;

    AudioSystem audioSystem;

    Text lblFB;
    Image btnFBImage;
    Image imgSFX;
    Image imgAlerts;
    Image imgMusic;

    public Text btnFBtext;
    public Sprite imgON;
    public Sprite imgOFF;
    public Sprite imgON_music;
    public Sprite imgOFF_music;
    public Sprite imgON_alert;
    public Sprite imgOFF_alert;

    Image imgTut1;
    Image imgTut2;
    Image imgTut3;

    bool bAlerts;

    FB_Utils fbUtils;
    Shop shop;

    public GameObject btnShop;

    /// <summary>
    /// Offscreen anchored position for hidden panels, so that they stay active but out of view.
    /// </summary>
    Vector2 hidePos = new Vector2(10000f, 10000f);

    /// <summary>
    /// Static, so it keeps its value when scenes reload; the splash redirect happens only the first
    /// time a GlavniMeni wakes in a run.
    /// </summary>
    public static bool bSplash = false;

    void Awake()
    {
        if (!bSplash)
        {
            bSplash = true;
            SceneManager.LoadScene("splashScreen");
        }
    }

    void Start()
    {
        // The "MusicAlert" key stores 1 for on and anything else for off; a missing key is written
        // as 0, matching bAlerts' default of false.
        if (PlayerPrefs.HasKey("MusicAlert"))
        {
            if (PlayerPrefs.GetInt("MusicAlert") == 1)
            {
                bAlerts = true;
            }
            else
            {
                bAlerts = false;
            }
        }
        else
        {
            PlayerPrefs.SetInt("MusicAlert", 0);
            PlayerPrefs.Save();
        }

        shop = gameObject.GetComponent<Shop>();

        MenuSettings = GameObject.Find("Canvas").transform.Find("MenuSettings").GetComponent<RectTransform>();
        MenuShop = GameObject.Find("Canvas").transform.Find("MenuShop").GetComponent<RectTransform>();
        MenuTutorial = GameObject.Find("Canvas").transform.Find("MenuTutorial").GetComponent<RectTransform>();
        MenuDailyRewards = GameObject.Find("Canvas").transform.Find("MenuDailyRewards").GetComponent<RectTransform>();

        // All four panels start parked at hidePos until their open handler moves them to
        // Vector2.zero.
        MenuSettings.anchoredPosition = hidePos;
        MenuShop.anchoredPosition = hidePos;
        MenuTutorial.anchoredPosition = hidePos;
        MenuDailyRewards.anchoredPosition = hidePos;

        imgTut1 = GameObject.Find("Canvas").transform.Find("MenuTutorial").Find("imgTut1").GetComponent<Image>();
        imgTut2 = GameObject.Find("Canvas").transform.Find("MenuTutorial").Find("imgTut2").GetComponent<Image>();
        imgTut3 = GameObject.Find("Canvas").transform.Find("MenuTutorial").Find("imgTut3").GetComponent<Image>();

        // Page one is shown and the others are made transparent; btnTutorialClick repeats this so
        // every opening starts from page one.
        imgTut1.color = Color.white;
        imgTut2.color = Color.clear;
        imgTut3.color = Color.clear;

        fbUtils = GameObject.Find("FB").GetComponent<FB_Utils>();
        lblFB = GameObject.Find("Canvas").transform.Find("MenuSettings").Find("lblFB").GetComponent<Text>();
        btnFBImage = GameObject.Find("Canvas").transform.Find("MenuSettings").Find("btnFB").GetComponent<Image>();
        // Needs fbUtils, lblFB and btnFBImage, so it must stay after the three lookups above.
        PodesiFBDugmice();

        imgSFX = GameObject.Find("imgSFX").GetComponent<Image>();
        imgMusic = GameObject.Find("imgMusic").GetComponent<Image>();
        imgAlerts = GameObject.Find("imgAlerts").GetComponent<Image>();

        BtnClick.OnBtnClick += EvtOnBtnClick;

        audioSystem = GameObject.Find("AUDIO").GetComponent<AudioSystem>();

        btnShop.SetActive(false);

        // Reads audioSystem and the three icon images, so it must run after they are found.
        PodesiDugmice();
    }

    /// <summary>
    /// Drops the static event subscription so the static BtnClick event no longer calls this
    /// handler once the object is destroyed.
    /// </summary>
    void OnDestroy()
    {
        BtnClick.OnBtnClick -= EvtOnBtnClick;
    }

    /// <summary>
    /// Sets each settings icon to the on or off sprite to match the current audio flags and
    /// bAlerts.
    /// </summary>
    void PodesiDugmice()
    {
        if (audioSystem.MusicEnabled)
        {
            imgMusic.sprite = imgON_music;
        }
        else
        {
            imgMusic.sprite = imgOFF_music;
        }

        if (audioSystem.FXEnabled)
        {
            imgSFX.sprite = imgON;
        }
        else
        {
            imgSFX.sprite = imgOFF;
        }

        if (bAlerts)
        {
            imgAlerts.sprite = imgON_alert;
        }
        else
        {
            imgAlerts.sprite = imgOFF_alert;
        }
    }

    void EvtOnBtnClick(GameObject _button)
    {
        // While a panel is opening or closing, BtnClick.bEnabled is false and event clicks are
        // ignored.
        if (!BtnClick.bEnabled) return;

        switch (_button.transform.name)
        {
            case "btnPlay":
                // Unsubscribing before the scene change means no later event clicks reach this
                // menu.
                BtnClick.OnBtnClick -= EvtOnBtnClick;
                btnPlayClick();
                break;
            case "btnTutorial":
                // Clicks stay blocked until HideTutorial or HideSettings sets the flag again after
                // the panel closes.
                BtnClick.bEnabled = false;
                btnTutorialClick();
                break;
            case "btnLike":
                btnLikeClick();
                break;
            case "btnSettings":
                BtnClick.bEnabled = false;
                btnSettingsClick();
                break;
            // The shop button is deactivated in Start, and this case does nothing.
            case "btnShop":
                break;
            case "btnMoreGames":
                btnMoreGamesClick();
                break;
        }
    }

    void Update()
    {
        // Escape closes the first open panel in the order shop, settings, tutorial, daily rewards;
        // with none open it asks for the "Exit" ad.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (bMenuShop)
            {
                btnShopCloseClick();
            }
            else if (bMenuSettings)
            {
                btnSettingsCloseClick();
            }
            else if (bMenuTutorial)
            {
                btnTutorialCloseClick();
            }
            else if (bMenuDailyRewards)
            {
                btnCollectClick();
            }
            else
            {
                ZenvirixCMS.Instance.ShowAd("Exit");
            }
            audioSystem.PlayBtnClick();
        }
    }

    /// <summary>
    /// Same "Exit" request as Escape on the bare menu.
    /// </summary>
    public void btnExitClick()
    {
        ZenvirixCMS.Instance.ShowAd("Exit");
    }

    public void btnPlayClick()
    {
        audioSystem.PlayBtnClick();
        SceneManager.LoadScene("room_select");
        ClickCounter.ClickedOnBtn();
    }

    public void btnTutorialClick()
    {
        imgTut1.color = Color.white;
        imgTut2.color = Color.clear;
        imgTut3.color = Color.clear;
        tutNo = 0;
        bMenuTutorial = true;
        MenuTutorial.anchoredPosition = Vector2.zero;
        MenuTutorial.GetComponent<Animator>().SetBool("bShowMenu", true);
        audioSystem.PlayBtnClick();
        ClickCounter.ClickedOnBtn();
    }

    public void btnTutorialCloseClick()
    {
        MenuTutorial.GetComponent<Animator>().SetBool("bShowMenu", false);
        StartCoroutine(HideTutorial());
        audioSystem.PlayBtnClick();
        ClickCounter.ClickedOnBtn();
        ZenvirixCMS.Instance.ShowAd("Back");
    }

    /// <summary>
    /// Each press advances one page: from 0 it goes to 1 and shows imgTut2, then to 2 and shows
    /// imgTut3, and at 3 it closes the tutorial.
    /// </summary>
    public void btnTutorialNextClick()
    {
        audioSystem.PlayBtnClick();
        ClickCounter.ClickedOnBtn();
        tutNo++;

        if (tutNo == 1)
        {
            imgTut1.color = Color.clear;
            imgTut2.color = Color.white;
            imgTut3.color = Color.clear;
        }
        if (tutNo == 2)
        {
            imgTut1.color = Color.clear;
            imgTut2.color = Color.clear;
            imgTut3.color = Color.white;
        }
        if (tutNo == 3)
        {
            btnTutorialCloseClick();
        }
    }

    public void btnLikeClick()
    {
        Application.OpenURL("https://www.facebook.com/pages/Example-Studio/000000000000000");
        audioSystem.PlayBtnClick();
        ClickCounter.ClickedOnBtn();
    }

    public void btnSettingsClick()
    {
        bMenuSettings = true;
        MenuSettings.anchoredPosition = Vector2.zero;
        MenuSettings.GetComponent<Animator>().SetBool("bShowMenu", true);
        audioSystem.PlayBtnClick();
        ClickCounter.ClickedOnBtn();
    }

    public void btnSettingsCloseClick()
    {
        MenuSettings.GetComponent<Animator>().SetBool("bShowMenu", false);
        StartCoroutine(HideSettings());
        audioSystem.PlayBtnClick();
        ClickCounter.ClickedOnBtn();
        ZenvirixCMS.Instance.ShowAd("Back");
    }

    /// <summary>
    /// The half-second wait gives the hide animation time before the panel jumps offscreen; then
    /// the open flag is cleared and event clicks are allowed again.
    /// </summary>
    IEnumerator HideSettings()
    {
        yield return new WaitForSeconds(0.5f);
        MenuSettings.anchoredPosition = hidePos;
        bMenuSettings = false;
        BtnClick.bEnabled = true;
    }

    /// <summary>
    /// Unlike the other open handlers, this one plays no sound and leaves BtnClick.bEnabled as it
    /// is.
    /// </summary>
    public void btnShopClick()
    {
        bMenuShop = true;
        MenuShop.anchoredPosition = Vector2.zero;
        MenuShop.GetComponent<Animator>().SetBool("bShowMenu", true);
    }

    public void btnMoreGamesClick()
    {
        audioSystem.PlayBtnClick();
        ClickCounter.ClickedOnBtn();
        string url = "https://play.google.com/store/apps/developer?id=Example+Studio";
        Application.OpenURL(url);
    }

    /// <summary>
    /// Flips the effects setting on the audio system, then shows the matching sprite.
    /// </summary>
    public void btnSoundClick()
    {
        audioSystem.FXEnabled = !audioSystem.FXEnabled;
        if (audioSystem.FXEnabled)
        {
            imgSFX.sprite = imgON;
        }
        else
        {
            imgSFX.sprite = imgOFF;
        }
        audioSystem.PlayBtnClick();
        ClickCounter.ClickedOnBtn();
    }

    public void btnMusicClick()
    {
        audioSystem.MusicEnabled = !audioSystem.MusicEnabled;
        if (audioSystem.MusicEnabled)
        {
            imgMusic.sprite = imgON_music;
        }
        else
        {
            imgMusic.sprite = imgOFF_music;
        }
        audioSystem.PlayBtnClick();
        ClickCounter.ClickedOnBtn();
    }

    /// <summary>
    /// The alerts flag lives only here and in PlayerPrefs; it is saved at once so the choice
    /// survives a restart.
    /// </summary>
    public void btnAlertsClick()
    {
        bAlerts = !bAlerts;
        if (bAlerts)
        {
            imgAlerts.sprite = imgON_alert;
        }
        else
        {
            imgAlerts.sprite = imgOFF_alert;
        }
        PlayerPrefs.SetInt("MusicAlert", bAlerts ? 1 : 0);
        PlayerPrefs.Save();
        audioSystem.PlayBtnClick();
        ClickCounter.ClickedOnBtn();
    }

    /// <summary>
    /// Logs out if already logged in, otherwise starts a login; both go through fbUtils.
    /// </summary>
    public void btnFBClick()
    {
        if (!FB.IsLoggedIn)
        {
            fbUtils.CallFBLogin();
        }
        else
        {
            fbUtils.CallFBLogout();
        }
        audioSystem.PlayBtnClick();
        ClickCounter.ClickedOnBtn();
    }

    public void btnRestoreClick()
    {
        ZenvirixCMS.Instance.Restore();
        audioSystem.PlayBtnClick();
    }

    public void btnBuyRemoveAdsClick()
    {
        audioSystem.PlayBtnClick();
        ZenvirixCMS.Instance.BuyRemoveAds();
    }

    public void btnBuyUnlockAllItemsClick()
    {
        audioSystem.PlayBtnClick();
        ZenvirixCMS.Instance.BuyUnlockAll();
    }

    public void btnShopCloseClick()
    {
        MenuShop.GetComponent<Animator>().SetBool("bShowMenu", false);
        StartCoroutine(HideShop());
        audioSystem.PlayBtnClick();
        ClickCounter.ClickedOnBtn();
    }

    IEnumerator HideShop()
    {
        yield return new WaitForSeconds(0.5f);
        MenuShop.anchoredPosition = hidePos;
        bMenuShop = false;
        BtnClick.bEnabled = true;
    }

    IEnumerator HideTutorial()
    {
        yield return new WaitForSeconds(0.5f);
        MenuTutorial.anchoredPosition = hidePos;
        bMenuTutorial = false;
        BtnClick.bEnabled = true;
    }

    /// <summary>
    /// Shows the logged-in user's name and a log-out label, or a log-in prompt, depending on
    /// FB.IsLoggedIn at the moment it runs.
    /// </summary>
    void PodesiFBDugmice()
    {
        if (FB.IsLoggedIn)
        {
            lblFB.text = "LOGGED IN AS USER: " + fbUtils.UserName;
            btnFBtext.text = "LOG OUT";
        }
        else
        {
            lblFB.text = "LOG IN TO FACEBOOK";
            btnFBtext.text = "LOG IN";
        }
    }

    /// <summary>
    /// Public entry for opening the rewards panel; it blocks event clicks until HideDailyRewards
    /// runs after collecting.
    /// </summary>
    public void showDailyRewards()
    {
        bMenuDailyRewards = true;
        MenuDailyRewards.anchoredPosition = Vector2.zero;
        MenuDailyRewards.GetComponent<Animator>().SetBool("bShowMenu", true);
        BtnClick.bEnabled = false;
    }

    /// <summary>
    /// Closing the rewards panel is the collect action here; Escape on the open panel also routes
    /// here.
    /// </summary>
    public void btnCollectClick()
    {
        MenuDailyRewards.GetComponent<Animator>().SetBool("bShowMenu", false);
        StartCoroutine(HideDailyRewards());
        audioSystem.PlayBtnClick();
        ClickCounter.ClickedOnBtn();
    }

    /// <summary>
    /// Same half-second delayed hide as the other panels, then clears the rewards flag and allows
    /// event clicks again.
    /// </summary>
    IEnumerator HideDailyRewards()
    {
        yield return new WaitForSeconds(0.5f);
        MenuDailyRewards.anchoredPosition = hidePos;
        bMenuDailyRewards = false;
        BtnClick.bEnabled = true;
    }
}
