// Stand-in for the channel's ad and analytics SDK, written for this project: it shows no ad and
// sends nothing. A video ad answers that it was watched unless VideoAdWatched is set false.
using System;
using UnityEngine;

public class SdkManager
{
    private static SdkManager self;

    public static SdkManager Self
    {
        get
        {
            if (self == null)
            {
                self = new SdkManager();
            }

            return self;
        }
    }

    /// <summary>
    /// The channel, from the GAME_CHANNEL setting; empty when it is not set.
    /// </summary>
    public string CurChannel = Environment.GetEnvironmentVariable("GAME_CHANNEL") ?? string.Empty;

    public bool isneedplaymv = true;

    public bool VideoAdWatched = true;

    public void PlayVideoAd(Action<bool> callback)
    {
        callback(VideoAdWatched);
    }

    public void PlayInteractionAd()
    {
    }

    public void PlayBannerAd()
    {
    }

    public void RemoveBannerAd()
    {
    }

    public void DotCallAndroid(int type, int id, int state, int point)
    {
        Debug.Log("DotCallAndroid " + type + " " + id + " " + state + " " + point);
    }
}
