// Stand-in for the maker's TJ SDK (ads, in-app purchase, toast, quit): no ad or store service is reached. Each call
// prints what would show, and the store answers unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class TJAds
{
    public enum Place { ShouYe }

    public class Param
    {
        public Place place;
    }

    public static void ShowBanner(Param param) { Debug.Log("[ad] banner " + param.place); }
    public static void ShowNormal(Param param) { Debug.Log("[ad] full-screen ad"); }
    public static void RemoveBanner(Param param) { Debug.Log("[ad] banner removed"); }
}

namespace TJ
{
    public static class TJIap
    {
        /// <summary>Only a test's own call sets this; then the store answers paid.</summary>
        public static bool answersPaid;

        public class Product
        {
            public float price;
            public string name;
            public string description;
        }

        public class Param
        {
            public Product product = new Product();
            public Dictionary<DevKit.EventType, Action> cbi = new Dictionary<DevKit.EventType, Action>();
        }

        public static void Purchase(Param param)
        {
            Debug.Log("[store] purchase " + param.product.name + " for " + param.product.price);
            param.cbi[answersPaid ? DevKit.EventType.发放奖励 : DevKit.EventType.不发奖励]();
        }
    }

    public class TJSDKBase
    {
        public static TJSDKBase Instance { get; } = new TJSDKBase();
        public void Setup() { Debug.Log("[sdk] set up"); }
        public void ShowToast(string text) { Debug.Log("[toast] " + text); }
    }

    public static class TJApp
    {
        public static void Quit()
        {
            Debug.Log("[app] quit");
            Application.Quit();
        }
    }
}

namespace TJ.DevKit
{
    public enum EventType { 发放奖励, 不发奖励 }

    public static class TJDK
    {
        public const string GO = "[sdk] TJDK ready";
    }
}
