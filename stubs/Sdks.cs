// Plain stand-ins for the outside SDKs the game calls, which can't run here: Tenjin's BaseTenjin
// (attribution), ADManage with CallBackStatus (reward videos), AdMobManager (banner and rectangle ads),
// ASCSDKInterface (the store's exit dialog) and SocialConnector (the system share sheet). Each prints
// what it was asked to do; a reward video "is watched" unless AD_VIDEO_RESULT is FAILURE.
using System;
using UnityEngine;

public class BaseTenjin : MonoBehaviour
{
    public string apiKey;
    public void Init(string apiKey) { this.apiKey = apiKey; }
    public void Init(string apiKey, string sharedSecret) { this.apiKey = apiKey; }
    public void Connect() => Console.WriteLine("[tenjin] connect " + apiKey);
}

public enum CallBackStatus { SUCCEED, FAILURE }

public class ADManage
{
    public static ADManage Instance { get; } = new ADManage();
    /// <summary>Shows a reward video and calls back at once: SUCCEED, or FAILURE when AD_VIDEO_RESULT is FAILURE.</summary>
    public void ShowADVideo(Action<CallBackStatus> callback)
    {
        bool failed = Environment.GetEnvironmentVariable("AD_VIDEO_RESULT") == "FAILURE";
        Console.WriteLine("[ad] reward video " + (failed ? "FAILURE" : "SUCCEED"));
        callback(failed ? CallBackStatus.FAILURE : CallBackStatus.SUCCEED);
    }
    public bool GetVideoFlag() => true;
    public void ShowToast(string message) => Console.WriteLine("[toast] " + message);
}

public class AdMobManager : MonoBehaviour
{
    public void ShowBanner() => Console.WriteLine("[ad] banner show");
    public void HideBanner() => Console.WriteLine("[ad] banner hide");
    public void ShowRectangle() => Console.WriteLine("[ad] rectangle show");
    public void HideRectangle() => Console.WriteLine("[ad] rectangle hide");
}

public class ASCSDKInterface
{
    public static ASCSDKInterface Instance { get; } = new ASCSDKInterface();
    public bool IsSupportExit() => false;
    public void SDKExit() => Console.WriteLine("[sdk] exit");
}

namespace SocialConnector
{
    public static class SocialConnector
    {
        public static void Share(string text, string url, string textureUrl) =>
            Console.WriteLine("[share] text=" + text + " url=" + url + " image=" + textureUrl);
    }
}
