/*
 * Drives the shop through its buttons: rewarded ads, recharge ads for spell cooldowns, and gold
 * packs through UnityPurchasing. Before a click, a test sets Advertisement.result or
 * UnityPurchasing.paysInTest to choose how the ad or store responds.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests : SceneTest
{
    [Fact]
    public void FinishedAdGivesOneHundredGoldAndASkippedOrFailedOneNothing()
    {
        Click("WatchAd");
        Assert.Equal("100", Text("Gold"));
        Assert.Equal(100, PlayerStatManager.GetIntValue(PlayerStatKey.iGold));
        // The gain also appears as floating text, and the upgrade notification shows.
        Assert.Contains("GameText(Clone): +100\n", Commands.Screen());
        Assert.True(Shown("UpgradeNotification"));
        Advertisement.result = ShowResult.Skipped;
        Click("WatchAd");
        Advertisement.result = ShowResult.Failed;
        Click("WatchAd");
        // Skipped and failed ads leave the gold at 100.
        Assert.Equal("100", Text("Gold"));
    }

    [Fact]
    public void RechargeAdMakesTheSpellThatAskedUsableAgain()
    {
        Click("LightningBolt");
        // A second click during the cooldown opens the recharge panel. A skipped ad leaves the
        // countdown running.
        Click("LightningBolt");
        Advertisement.result = ShowResult.Skipped;
        Click("RechargeAd");
        Assert.Equal("0:59", Text("LightningBoltCooldown"));
        Click("LightningBolt");
        Advertisement.result = ShowResult.Finished;
        Click("RechargeAd");
        PlayerLoop.Run(0.5f);
        Assert.False(Shown("RechargePanel"));
        Assert.Equal("", Text("LightningBoltCooldown"));
        Click("LightningBolt");
        // Two bolts of 33 - 20 = 13 each leave the foe at 274/300.
        Assert.Equal((300 - 2 * (33 - 20)) / 300f, Bar("EnemyHealth"), 0.001f);
    }

    [Fact]
    public void UnpaidStoreGivesNoGoldAndNoClosesWithoutAsking()
    {
        Click("Buy5000");
        Assert.True(Shown("PurchaseAgreement"));
        string asked = Output(() => Click("PurchaseYes"));
        // A declined payment is logged with the product id, and the agreement panel closes.
        Assert.Contains(Purchaser.PRODUCT_5000_GOLD + "', PurchaseFailureReason: PaymentDeclined", asked);
        PlayerLoop.Run(0.5f);
        Assert.False(Shown("PurchaseAgreement"));
        Click("Buy16000");
        // Answering No closes the panel without starting a purchase.
        Assert.DoesNotContain("Purchasing", Output(() => Click("PurchaseNo")));
        PlayerLoop.Run(0.5f);
        Assert.False(Shown("PurchaseAgreement"));
        Assert.Equal("0", Text("Gold"));
        Assert.Contains("Not supported on this platform", Output(() => Click("RestorePurchases")));
    }

    [Fact]
    public void PurchaseTheStorePaysForAddsExactlyThePacksGold()
    {
        UnityPurchasing.paysInTest = true;
        Click("Buy16000");
        Click("PurchaseYes");
        // Gold rises by exactly the pack size, 16000 from 0.
        Assert.Equal("16000", Text("Gold"));
    }
}
