/*
 * Shows one native ad inside a UI layout element, unless a decrypted saved setting contains
 * RemoveAds, in which case the object destroys itself in Awake. LoadAd creates the ad and wires
 * its callbacks: a successful load fills the text, sizes the layout and shows the first child.
 * Failures and clicks collapse the element and schedule another LoadAd through LoadInTime, and a
 * logged impression starts a 60-second ReloadTime coroutine. Each frame, once the ad has loaded
 * and this object sits left of ViewChecker, the impression is reported manually, while OnGUI
 * copies the downloaded sprites into the images.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AudienceNetwork;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasRenderer))]
[RequireComponent(typeof(RectTransform))]
public class NativeAdTest : MonoBehaviour
{
    private NativeAd nativeAd;
    /// <summary>
    /// Read only in the failure callback, where a value above zero allows the 30-second retry.
    /// </summary>
    private int reload = 2;

    [Header("If in vertical layout(main menu native)H:156;W:294;:")]
    public bool verticalLayout;

    [Header("Text:")]
    public Text title;

    [Header("Images:")]
    public Image coverImage;
    public Image iconImage;

    [Header("Buttons:")]
    public Text callToAction;
    public Button callToActionButton;

    public static bool removeNative = false;

    public bool cover_or_icon; //True -> Cover, False -> Icon

    /// <summary>
    /// Set by the impression callback and cleared by each LoadAd; while it is true, LogImpression
    /// no longer reports manually.
    /// </summary>
    bool logImpression;

    Transform viewChecker;

    /// <summary>
    /// True only between a successful load and the next LoadAd or failure, and checkViewability
    /// reports nothing while it is false.
    /// </summary>
    bool loaded;

    /// <summary>
    /// Holds the running ReloadTime enumerator so a click can stop the pending 60-second reload.
    /// </summary>
    IEnumerator reloadTime;
    Button imageButton;

    // Use this for initialization
    void Awake()
    {
        // Gives reloadTime an enumerator before any impression, so StopCoroutine in the click
        // callback always has a value to pass.
        reloadTime = ReloadTime();

        if (cover_or_icon)
        {
            // The button picked here is registered with the ad in LoadAd as a clickable view
            // alongside callToActionButton.
            imageButton = coverImage.gameObject.GetComponent<Button>();
        }
        else
        {
            imageButton = iconImage.gameObject.GetComponent<Button>();
        }
        
        string p_data = PlayerPrefs.GetString("data", string.Empty);
        string decrypted = Crypto.DecryptStringAES(p_data, Globals.UnlockKey);
        if(!decrypted.Contains("RemoveAds"))
        {
            Log("NativeAd ready to load.");
            // Needs an active object named ViewChecker; if Find returns null, the chained
            // GetComponent throws before LoadAd runs.
            viewChecker = GameObject.Find("ViewChecker").GetComponent<Transform>();
            LoadAd();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Update ()
    {
        checkViewability();
        }

    private void LateUpdate()
    {
        if (removeNative == true)
            Destroy(gameObject);
    }

    public void checkViewability ()
    {
        if (viewChecker != null)
        {
            if ((viewChecker.position.x) > gameObject.transform.position.x && loaded == true)
            {
                LogImpression();
                }
        }
        }


    void OnGUI()
    {
        // The image coroutines fill CoverImage or IconImage asynchronously, so these checks leave
        // the sprites untouched until a download finishes.
        if (nativeAd != null && nativeAd.CoverImage != null)
        {
            coverImage.sprite = nativeAd.CoverImage;
        }

        if (nativeAd != null && nativeAd.IconImage != null)
        {
            iconImage.sprite = nativeAd.IconImage;
        }
    }

    // When the native ad is destroyed, you should also `Dispose` the corresponding native ad.
    void OnDestroy()
    {
        if (nativeAd)
        {
            nativeAd.Dispose();
        }

        Debug.Log("NativeAdTest was destroyed!");
    }

    // Call this function when you want to load an ad.
    public void LoadAd()
    {
        // Dispose of the native ad's resources before reloading the ad. This method is safe to call even on new native ad instances.
        if (nativeAd)
        {
            nativeAd.Dispose();
        }
        // With no placement id, the ad is hidden and collapsed, and LoadAd retries every second
        // until one is set.
        if (ZenvirixCMS.Instance.placementId != string.Empty)
        {
            nativeAd = new NativeAd(ZenvirixCMS.Instance.placementId);

            nativeAd.RegisterGameObjectForImpression(gameObject, new[] { callToActionButton, imageButton }, Camera.main);

            nativeAd.NativeAdDidLoad = () =>
            {
                Log("NativeAd loaded.");
                Debug.Log("Loading images...");
                if (cover_or_icon)
                {
                    // Only the image matching cover_or_icon is downloaded. The log two lines below
                    // runs as soon as the coroutine starts, and OnGUI assigns the sprite later.
                    StartCoroutine(nativeAd.LoadCoverImage(nativeAd.CoverImageURL));
                }
                else
                {
                    StartCoroutine(nativeAd.LoadIconImage(nativeAd.IconImageURL));
                }
                Debug.Log("Images loaded.");
            
                title.text = nativeAd.Title;
                callToAction.text = nativeAd.CallToAction;
                if (cover_or_icon)
                {
                    // Cover ads take a height of 156 in a vertical layout or a width of 294
                    // otherwise, and icon ads take a width of 220.
                    if (verticalLayout)
                    {
                        this.GetComponent<LayoutElement>().preferredHeight = 156F;
                    }
                    else
                    {
                        this.GetComponent<LayoutElement>().preferredWidth = 294F;
                    }
                }
                else
                {
                    this.GetComponent<LayoutElement>().preferredWidth = 220F;
                }
                this.gameObject.transform.GetChild(0).gameObject.SetActive(true);
            
                loaded = true;
            };

            nativeAd.NativeAdDidFailWithError = error =>
            {
                this.gameObject.transform.GetChild(0).gameObject.SetActive(false);
                this.GetComponent<LayoutElement>().preferredWidth = 0;
                if(reload > 0)
                {
                    StartCoroutine(LoadInTime(30f));
                }
                Log("NativeAd failed to load with error: " + error);
                loaded = false;
            };

            nativeAd.NativeAdWillLogImpression = () =>
            {
                Log("NativeAd logged impression dollhouse.");
                // Storing the new enumerator before starting it keeps reloadTime pointing at the
                // pending coroutine, so the click handler stops that one.
                StartCoroutine(reloadTime = ReloadTime());
                logImpression = true;
            };

            nativeAd.NativeAdDidClick = () =>
            {
                Log("NativeAd clicked dollhouse");
                // Stops the pending impression reload so that the 0.2-second reload below is the
                // only one queued.
                StopCoroutine(reloadTime);
                this.gameObject.transform.GetChild(0).gameObject.SetActive(false);
                if (verticalLayout)
                {
                    this.GetComponent<LayoutElement>().preferredHeight = 0F;
                }
                else
                {
                    this.GetComponent<LayoutElement>().preferredWidth = 0F;
                }
                StartCoroutine(LoadInTime(0.2f));
            };

            // Initiate a request to load an ad.
            loaded = false;
            logImpression = false;
            nativeAd.LoadAd();

            Log("NativeAd loading...");
        }
        else
        {
            this.gameObject.transform.GetChild(0).gameObject.SetActive(false);
            this.GetComponent<LayoutElement>().preferredWidth = 0;
            StartCoroutine(LoadInTime(1f));
        }
    }

    private IEnumerator LoadInTime(float time) //wait & load
    {
        yield return new WaitForSeconds(time);
        LoadAd();
    }
    
    private void Log(string s)
    {
        Debug.Log(s);
    }

    // If your implementation responds to NativeAd.NativeAdDidClick, you should also implement the click-throughs for the AdChoices icon button.
    public void AdChoices()
    {
        Application.OpenURL("https://m.facebook.com/ads/ad_choices");
    }

    // Call this function if you are integrating your (or 3rd party SDK) button that responds to click event.
    public void NativeClicked()
    {
        Log("NativeAd clicked.");
        // Collapses the element and reloads after 0.2 seconds, like the click callback, but leaves
        // any pending ReloadTime coroutine running.
        this.gameObject.transform.GetChild(0).gameObject.SetActive(false);
        if (verticalLayout)
        {
            this.GetComponent<LayoutElement>().preferredHeight = 0F;
        }
        else
        {
            this.GetComponent<LayoutElement>().preferredWidth = 0F;
        }
        StartCoroutine(LoadInTime(0.2f));
    }

    // If you are using 3rd party SDKs or not interested to see impression logged when Native Ad is rendered, you might want to call NativeAd.ExternalLogImpression() in
    // order to mark a successful impression event manually.
    public void LogImpression()
    {
        // Once the ad has logged its impression this is skipped; until then each call, one per
        // frame from checkViewability, asks the ad to log again.
        if (!logImpression && nativeAd != null)
        {
            nativeAd.ExternalLogImpression();
        }
    }

    private IEnumerator ReloadTime () //1 min -> 60s
    {
        // Sixty seconds after an impression, LoadAd disposes of the current ad and requests a new
        // one.
        yield return new WaitForSeconds(60f);
        LoadAd();
    }

}
