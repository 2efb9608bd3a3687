// Stand-in for the Cytaren ad SDK: no ads are served here. An interstitial is logged as shown, and a
// reward video is logged as watched to its end before its callback is called.
using System;
using UnityEngine;

public class CytarenSdk
{
    private static CytarenSdk _instance;

    public static CytarenSdk Instance
    {
        get { return _instance ?? (_instance = new CytarenSdk()); }
    }

    public void ShowInterstitial()
    {
        Debug.Log("CytarenSdk: interstitial ad shown");
    }

    public static void PlayVideo(Action callback)
    {
        Debug.Log("CytarenSdk: video ad watched to its end");
        callback();
    }
}
