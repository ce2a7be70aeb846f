// Stand-in for the publisher's ad and log SDK: prints one line a call and shows no ad.
using System;

public static class SwiftSDK
{
    public static void newShowAd(int position, int schedule) => Console.WriteLine($"[ad] newShowAd position={position} schedule={schedule}");
    public static void commonLog(string type, string message) => Console.WriteLine($"[log] {type} {message}");
}

public class AdManager
{
    public void ShowInterstitialAd() => Console.WriteLine("[ad] ShowInterstitialAd");
}
