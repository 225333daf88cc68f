// Stand-ins for the ad and analytics plug-ins (AdsHandler, vg_interstitial, GoogleAnalyticsV4): no ad network or
// analytics service is linked in, so each prints what it was asked to do.
using System.Collections;
using UnityEngine;

public class AdsHandler : MonoBehaviour
{
    public static AdsHandler Instance;
    void Awake() { Instance = this; }
    public void ShowBanner() { Debug.Log("Ads: banner shown"); }
    public void HideBanner() { Debug.Log("Ads: banner hidden"); }
    public void LoadAd() { Debug.Log("Ads: interstitial shown"); }
}

public class vg_interstitial : MonoBehaviour
{
    public IEnumerator loadbanner(int id)
    {
        Debug.Log("Ads: house interstitial " + id + " shown");
        yield break;
    }
}

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public static GoogleAnalyticsV4 instance;
    void Awake() { instance = this; }
    public void LogEvent(string category, string action, string label, long value)
    {
        Debug.Log("Analytics: " + category + " / " + action + " / " + label + " / " + value);
    }
}
