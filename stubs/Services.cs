// Stand-ins for outside services, not the real SDKs:
// - Unity Ads (UnityEngine.Advertisements) and AdMob (GoogleMobileAds.Api): an ad plays over later
//   frames and then reports its result. Settings: GAME_ADS_READY (a Unity ad is ready),
//   GAME_ADS_RESULT (finished, skipped or failed), GAME_ADMOB_LOADS (an AdMob interstitial loads),
//   GAME_ADMOB_TAPPED (the player taps the interstitial, which leaves the app, then closes it).
// - The Google Analytics plugin (GoogleAnalyticsV4, EventHitBuilder): prints each hit.
// - Steam (Steamworks.SteamFriends) and the Steam Workshop (SteamWorkshop): the workshop keeps each
//   item as a file under persistentDataPath/workshop.
// - The device's Java bridge (AndroidJavaClass, AndroidJavaObject) as NativeShare drives it: it keeps
//   what is set on the intent and prints what the share sheet would get.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace UnityEngine
{
    public static class StandIn
    {
        public static bool Flag(string name, bool fallback)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(v) ? fallback : v == "1" || v.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Runs an outside service's answer after FRAMES frames, as a callback would arrive.</summary>
        public static void After(int frames, Action action)
        {
            GameObject go = new GameObject("~service");
            Object.DontDestroyOnLoad(go);
            go.AddComponent<Delay>().Set(frames, action);
        }

        class Delay : MonoBehaviour
        {
            int m_frames;
            Action m_action;
            public void Set(int frames, Action action) { m_frames = frames; m_action = action; }
            void Update()
            {
                if (--m_frames > 0) return;
                Destroy(gameObject);
                m_action();
            }
        }
    }

    public class AndroidJavaObject
    {
        internal readonly string m_className;
        internal readonly Dictionary<string, object> m_extras = new Dictionary<string, object>();
        internal string m_action, m_type, m_title;
        internal AndroidJavaObject m_inner;

        /// <summary>
        /// Constructor arguments are ignored here; Unity's AndroidJavaObject passes them to the
        /// Java constructor.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { m_className = className; }

        public T Call<T>(string method, params object[] args)
        {
            switch (method)
            {
                case "setAction": m_action = (string)args[0]; break;
                case "setType": m_type = (string)args[0]; break;
                case "putExtra": m_extras[(string)args[0]] = args[1]; break;
            }
            // Any method returns this same object in this stub, unlike Unity, which returns what
            // the Java method returns.
            return (T)(object)this;
        }

        public void Call(string method, params object[] args)
        {
            // Only startActivity does anything in this stub; Unity forwards every call to Java.
            if (method != "startActivity") return;
            AndroidJavaObject chooser = (AndroidJavaObject)args[0];
            AndroidJavaObject intent = chooser.m_inner;
            object text, stream;
            intent.m_extras.TryGetValue("android.intent.extra.TEXT", out text);
            intent.m_extras.TryGetValue("android.intent.extra.STREAM", out stream);
            Debug.Log("Share sheet: title '" + chooser.m_title + "', action " + intent.m_action + ", type " + intent.m_type
                + ", text '" + text + "', image " + stream);
        }

        public T GetStatic<T>(string field)
        {
            switch (field)
            {
                case "ACTION_SEND": return (T)(object)"android.intent.action.SEND";
                case "EXTRA_STREAM": return (T)(object)"android.intent.extra.STREAM";
                case "EXTRA_TEXT": return (T)(object)"android.intent.extra.TEXT";
                // An unknown static field gives a new object named after the field, where Unity
                // would read the Java field.
                default: return (T)(object)new AndroidJavaObject(field);
            }
        }

        public T CallStatic<T>(string method, params object[] args)
        {
            switch (method)
            {
                case "parse": return (T)(object)new AndroidJavaObject("android.net.Uri") { m_action = (string)args[0] };
                case "createChooser": return (T)(object)new AndroidJavaObject("android.content.Intent") { m_inner = (AndroidJavaObject)args[0], m_title = (string)args[1] };
                default: return default(T);
            }
        }

        public override string ToString() { return m_className == "android.net.Uri" ? m_action : m_className; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public const int AdFrames = 30;
        public static int shown;

        /// <summary>
        /// The placement is ignored and readiness comes from GAME_ADS_READY, not from a loaded ad
        /// as in Unity Ads.
        /// </summary>
        public static bool IsReady(string placementId = null) { return StandIn.Flag("GAME_ADS_READY", false); }

        public static void Show(ShowOptions options) { Show("video", options); }

        public static void Show(string placementId, ShowOptions options)
        {
            shown++;
            Debug.Log("Ad stand-in: showing '" + placementId + "'");
            string result = Environment.GetEnvironmentVariable("GAME_ADS_RESULT") ?? "finished";
            ShowResult r = Enum.TryParse(result, true, out ShowResult parsed) ? parsed : ShowResult.Finished;
            // The result arrives after a fixed 30 frames, not when the player closes the ad as in
            // Unity Ads.
            StandIn.After(AdFrames, () => { Debug.Log("Ad stand-in: " + r); options?.resultCallback?.Invoke(r); });
        }
    }
}

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class InterstitialAd
    {
        readonly string m_adUnitId;
        bool m_loaded, m_destroyed;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId) { m_adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            StandIn.After(5, () =>
            {
                if (m_destroyed) return;
                if (StandIn.Flag("GAME_ADMOB_LOADS", false))
                {
                    m_loaded = true;
                    OnAdLoaded?.Invoke(this, EventArgs.Empty);
                }
                else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
            });
        }

        public bool IsLoaded() { return m_loaded && !m_destroyed; }

        public void Show()
        {
            if (!IsLoaded()) return;
            Debug.Log("AdMob stand-in: showing interstitial " + m_adUnitId);
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            // A player who taps the ad leaves the app; the ad stays on the screen until it is closed.
            if (StandIn.Flag("GAME_ADMOB_TAPPED", false)) StandIn.After(10, () => OnAdLeavingApplication?.Invoke(this, EventArgs.Empty));
            StandIn.After(UnityEngine.Advertisements.Advertisement.AdFrames, () => OnAdClosed?.Invoke(this, EventArgs.Empty));
        }

        public void Destroy() { m_destroyed = true; m_loaded = false; }
    }
}

public class EventHitBuilder
{
    string m_category = "", m_action = "";
    public EventHitBuilder SetEventCategory(string category) { m_category = category; return this; }
    public EventHitBuilder SetEventAction(string action) { m_action = action; return this; }
    public override string ToString() { return m_category + " / " + m_action; }
}

public class GoogleAnalyticsV4 : MonoBehaviour
{
    /// <summary>
    /// Only prints here, instead of sending a hit to Google Analytics.
    /// </summary>
    public void LogScreen(string title) { Debug.Log("Analytics: screen " + title); }
    public void LogEvent(EventHitBuilder builder) { Debug.Log("Analytics: event " + builder); }
}

namespace Steamworks
{
    public static class SteamFriends
    {
        /// <summary>
        /// Gives the operating system's user name, not the player's Steam display name as
        /// Steamworks does.
        /// </summary>
        public static string GetPersonaName() { return Environment.UserName; }
    }
}

public class SteamWorkshop
{
    public static readonly SteamWorkshop singleton = new SteamWorkshop();

    public string Folder { get { return Path.Combine(Application.persistentDataPath, "workshop"); } }

    public void SaveToWorkshop(string title, string content, string fileName, string description, string[] tags)
    {
        Directory.CreateDirectory(Folder);
        File.WriteAllText(Path.Combine(Folder, Path.GetFileName(fileName) + ".json"), content);
        Debug.Log("Workshop stand-in: saved '" + title + "' (" + description + ")");
    }
}
