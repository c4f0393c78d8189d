/*
 * Shows rewarded video ads through Unity Ads and grants a reward only when a video finishes.
 * ShowAd holds a gold amount until GoldAdsHandleResult either passes it to GameManager.AddGold or
 * zeroes it. RequestRechargeSpell opens a panel and stores a spell; RechargeSpellAds later
 * recharges that spell after a finished view and clears it whatever the result.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : Singleton<AdsManager>
{
    public string IOSGameID;
    public string AndroidGameID;
    public PopupPanel rechargePanel;

    int currentGoldRewardOnHold;

    Spell rechargeSpell;

    private void Awake()
    {
        rechargeSpell = null;
    }

    /// <summary>
    /// When no ad is ready this does nothing, so no reward is held and no result callback will
    /// arrive.
    /// </summary>
    public void ShowAd(int goldReward)
    {
        if (Advertisement.IsReady())
        {
            Debug.Log("Watch Ads");
            currentGoldRewardOnHold = goldReward;
            var options = new ShowOptions { resultCallback = GoldAdsHandleResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    void GoldAdsHandleResult(ShowResult rs)
    {
        switch (rs)
        {
            case ShowResult.Failed:
                currentGoldRewardOnHold = 0;
                break;
            case ShowResult.Skipped:
                currentGoldRewardOnHold = 0;
                break;
            case ShowResult.Finished:
                GameManager.Instance.AddGold(currentGoldRewardOnHold);
                break;
            default:
                break;
        }
    }

    public void RequestRechargeSpell(Spell s)
    {
        rechargePanel.Open(true);
        rechargeSpell = s;
    }

    public void RechargeSpellAds()
    {
        if (Advertisement.IsReady())
        {
            Debug.Log("Watch Ads");
            var options = new ShowOptions { resultCallback = RechargeSpellHandleResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    void RechargeSpellHandleResult(ShowResult rs)
    {
        switch (rs)
        {
            case ShowResult.Failed:
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Finished:
                rechargeSpell.Recharge();
                break;
            default:
                break;
        }
        // The spell is cleared on every result, so another recharge needs a new
        // RequestRechargeSpell before RechargeSpellAds.
        rechargeSpell = null;
    }
}
