/*
 * Static facade whose lifecycle hooks and stat and achievement calls hold no code. Initialized
 * reports a static flag that starts false, GetSteamUILanguage always returns "english", and
 * SteamAPIDebugTextHook forwards debug text to Unity's warning log. DisallowMultipleComponent
 * stops a second copy being added to the same GameObject.
 */
using UnityEngine;


[DisallowMultipleComponent]
class MySteamManager : MonoBehaviour
{

    static MySteamManager s_instance = null;

    public const int HAPPY_ROOM_APP_ID = 0;

    static bool s_EverInialized;
    static bool m_bInitialized;

    public static bool Initialized
    {
        get
        {
            return m_bInitialized;
        }
    }

    static void SteamAPIDebugTextHook(int nSeverity, System.Text.StringBuilder pchDebugText)
    {
        Debug.LogWarning(pchDebugText);
    }

    void Awake()
    {
    }

    void OnEnable()
    {
    }



    void OnDestroy()
    {
    }

    void Update()
    {
    }


    public static string GetSteamUILanguage()
    {
        return "english";
    }

    public static void SetAchievement(string id)
    {
	}

    public static void StoreStats()
    {
    }

    public static void SetStat(string id, uint param1)
    {
    }
}
