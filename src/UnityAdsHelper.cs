using UnityEngine.Advertisements;

/// <summary>
/// Shows video ads. A rewarded video watched to the end repairs the car; no video, or one not
/// watched to the end, hands back to the HUD without a reward.
/// </summary>
public class UnityAdsHelper
{
    public static bool isRewardedAd;

    public static void ShowAd(string placement)
    {
        if (Advertisement.IsReady(placement))
            Advertisement.Show(placement, new ShowOptions { resultCallback = HandleShowResult });
        else
            Hud().HandleNoVideoAvailable();
    }

    static void HandleShowResult(ShowResult result)
    {
        if (!isRewardedAd)
            return;
        isRewardedAd = false;
        if (result == ShowResult.Finished)
            Hud().RepairCar();
        else
            Hud().HandleNoVideoAvailable();
    }

    static HUDMenuEventListner Hud()
    {
        return SingeltonBase<SubMenusManager>.Instance.hud;
    }
}
