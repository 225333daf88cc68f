/*
 * Fades a full-screen Image in and out by changing its alpha each frame; callers start a fade and
 * poll FadingInDone or FadingOutDone. The component disables itself when a fade ends, so Update
 * runs only during a fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenFader : MonoBehaviour {

    public Image Fader;
    public float FadeSpeed=0.1f;

    public bool StartWithFadeOut = true;

    public bool FadingIn, FadingOut, StartFadedIn, FadingInDone, FadingOutDone,ShowAds=true;

    // Color
    Color FC;

	// Use this for initialization
	void Start () {
        // Starts disabled; StartFadeOut re-enables it when StartWithFadeOut is set.
        enabled = false;
        FC = Fader.color;
        FC.a = 0;
        if (StartWithFadeOut)
        {
            FC.a = 0.99f;
            Fader.color = FC;
            StartFadeOut();
            
        }
        if (StartFadedIn)
        {
            FC.a = 0.99f;
            Fader.color = FC;
        }
        Fader.color = FC;
    }

    public void StartFadeIn()
    {
        FadingIn = true;
        FadingOut = false;
        FadingInDone = false;
        FadingOutDone = false;
        Fader.enabled = true;
        enabled = true;
    }

    public void StartFadeOut()
    {
        FadingIn = false;
        FadingOut = true;
        FadingInDone = false;
        FadingOutDone = false;
        Fader.enabled = true;
        enabled = true;

    }
    public void SetAlphaZero()
    {
        FC = Fader.color;
        FC.a = 0;
        Fader.color = FC;
        FadingOutDone = true;
        FadingIn = false;
        FadingOut = false;
        Fader.enabled = false;
        enabled = false;
    }

    // Update is called once per frame
    void Update () {
        FC = Fader.color;

        if(FadingIn)
        {
            // Steps are per frame, not per second: with FadeSpeed 0.1, fading in rises 0.05 a
            // frame, about 20 frames from 0 to 1, and fading out from 0.99 drops 0.2 a frame,
            // passing 0 after 5 frames.
            FC.a += FadeSpeed/2f;
          
        }
        if(FadingOut)
        {
            FC.a -= FadeSpeed*2;
         
        }

        Fader.color = FC;

        if(FC.a <= 0 && FadingOut)
        {
            FadingOutDone = true;
            FadingIn = false;
            FadingOut = false;
            Fader.enabled = false;
            enabled = false;
        }
        if(FC.a >= 1 && FadingIn)
        {
            FadingInDone = true;
            FadingIn = false;
            FadingOut = false;
        

            // The image stays enabled after fading in, so the screen remains covered until a fade
            // out.
            enabled = false;
        }
    }

    /// <summary>
    /// Asks the ads handler to load an ad and logs the call; does nothing when no handler exists.
    /// </summary>
    public void ShowAdvertisement()
    {
        if (AdsHandler.Instance != null)
        {
            AdsHandler.Instance.LoadAd();

            if (GoogleAnalyticsV4.instance != null)
            {
                GoogleAnalyticsV4.instance.LogEvent("Ads", "Interstitial", "Called", 1);

            }
        }
    }
}
