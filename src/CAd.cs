/*
 * Wraps two ad SDKs, OneWaySDK and Polymer.PolyBaseApi, in four small classes, one for each SDK
 * and ad kind (rewarded or interstitial). Each class stores the placement id given to its
 * constructor in the shared protected field. It then forwards Show and IsReady to the matching
 * static SDK call.
 */
using UnityEngine;


public class Ad_Base
{
    protected string id;
}


public class Ad_OneWayReward : Ad_Base, Ad_Base_Interface
{
    public Ad_OneWayReward(string id)
    {
        this.id = id;
    }

    public void Show()
    {
        OneWaySDK.showRewardedAd(id);
    }

    /// <summary>
    /// The stored id is not passed to this readiness check. Of the four classes, only Ad_UpInter
    /// passes its id when asking whether an ad is ready.
    /// </summary>
    public bool IsReady()
    {
        return OneWaySDK.isRewardedAdReady();
    }


}

public class Ad_OneWayInter : Ad_Base, Ad_Base_Interface
{
    public Ad_OneWayInter(string id)
    {
        this.id = id;
    }

    public void Show()
    {
        OneWaySDK.showInterstitialAd(id);
    }

    public bool IsReady()
    {
        return OneWaySDK.isInterstitialAdReady();
    }

}


public class Ad_UpReward : Ad_Base, Ad_Base_Interface
{

    public Ad_UpReward(string id)
    {
        this.id = id;
    }

    public void Show()
    {
        Polymer.PolyBaseApi.showRewardAd(id);
    }

    public bool IsReady()
    {
        return Polymer.PolyBaseApi.isRewardReady();
    }

}

public class Ad_UpInter : Ad_Base, Ad_Base_Interface
{
    public Ad_UpInter(string id)
    {
        this.id = id;
    }

    public void Show()
    {
        Polymer.PolyBaseApi.showIntersitialAd(id);
    }

    public bool IsReady()
    {
        return Polymer.PolyBaseApi.isInterstitialReady(id);
    }

}
