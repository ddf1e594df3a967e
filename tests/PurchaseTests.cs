/*
 * Checks the store and ad code. IAPManager is reopened fresh for each test, and point packages add
 * to the current slot only after their product id is approved. Store prices fill the price labels,
 * and the shop button disconnects and loads the shop scene. Ads show only after three days and
 * once ready, and not with IsNoADS.
 */
using System;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

public class PurchaseTests : GameTest
{
    // IAPManager keeps its store in static fields, which outlive Host.Reset.
    internal static IAPManager OpenStore()
    {
        // Both static store fields are cleared by reflection so the new IAPManager sets up its own
        // store on the next frame.
        foreach (string field in new[] { "m_StoreController", "m_StoreExtensionProvider" })
            typeof(IAPManager).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        IAPManager iap = Add<IAPManager>("IAPManager");
        Host.Frame();
        return iap;
    }

    [Fact]
    public void PointPackagesAddTheirAmountToTheCurrentSlotOnlyWhenApproved()
    {
        IAPManager iap = OpenStore();
        Add<PointShopManager>("PointShop");
        ObscuredPrefs.SetInt("Slot", 2);
        ObscuredPrefs.SetLong("Point2", 100);

        // Unapproved, a purchase changes neither the points nor the no-ads flag.
        iap.OnPoint3();
        Assert.Equal(100, ObscuredPrefs.GetLong("Point2"));
        Assert.False(ObscuredPrefs.GetBool("IsNoADS"));

        long total = 100;
        // Package i+1 adds amounts[i] to Point2, the current slot, once wildanimalsonline plus
        // that amount is approved; e.g. OnPoint1 takes 100 to 20100. Slot 1 is untouched, and
        // buying sets IsNoADS.
        long[] amounts = { 20000, 42000, 90400, 189000, 347500, 825000, 1870000 };
        for (int i = 0; i < amounts.Length; i++)
        {
            UnityPurchasing.Approve("wildanimalsonline" + amounts[i]);
            iap.SendMessage("OnPoint" + (i + 1));
            total += amounts[i];
            Assert.Equal(total, ObscuredPrefs.GetLong("Point2"));
        }
        Assert.Equal(0, ObscuredPrefs.GetLong("Point1"));
        Assert.True(ObscuredPrefs.GetBool("IsNoADS"));
    }

    [Fact]
    public void PricesFromTheStoreFillThePriceLabels()
    {
        // Prices set before the store opens land in priceLabels: the 20000 package at index 0 and
        // the slot2 product at 21.
        UnityPurchasing.SetPrice("wildanimalsonline20000", "$0.99");
        UnityPurchasing.SetPrice("wildanimalsonline_slot2", "$1.99");
        IAPManager iap = OpenStore();
        Add<LobbyIap>("LobbyIap");
        Host.Frame();
        Assert.Equal("$0.99", iap.priceLabels[0]);
        Assert.Equal("$1.99", iap.priceLabels[21]);
    }

    [Fact]
    public void PointShopOpenLeavesPhotonForThePointShop()
    {
        PhotonNetwork.ConnectUsingSettings("1");
        Host.Frame();
        Assert.True(PhotonNetwork.connected);
        Add<PointShopOpen>("Shop").SendMessage("OnClick");
        Assert.False(PhotonNetwork.connected);
        Assert.Equal("PointShop", Application.loadedLevelName);
    }

    [Fact]
    public void AnAdShowsOnceReadyOnlyWhenTheLastVisitIsThreeDaysOld()
    {
        // A last visit 2.9 days ago shows no ad; 3 days ago shows one as soon as the ad is ready.
        ObscuredPrefs.SetString("SaveLastTime", DateTime.Now.AddDays(-2.9).ToString());
        Add<UnityAdsManager>("Ads");
        Host.Run(0.1f);
        Assert.Equal(0, Advertisement.ShowCount);

        Advertisement.SetReady(false);
        ObscuredPrefs.SetString("SaveLastTime", DateTime.Now.AddDays(-3).ToString());
        Add<UnityAdsManager>("Ads");
        Host.Run(0.1f);
        Assert.Equal(0, Advertisement.ShowCount);
        Advertisement.SetReady(true);
        Host.Run(0.1f);
        Assert.Equal(1, Advertisement.ShowCount);

        // With IsNoADS the ad manager shows nothing, so the count stays 1.
        ObscuredPrefs.SetBool("IsNoADS", true);
        Add<AdManager>("AdManager").OnAd();
        Assert.Equal(1, Advertisement.ShowCount);
    }
}
