// Stand-in for the store platform wrapper's sample SteamManager script: starts the client on first use and
// runs its callbacks once a frame from a hidden object that survives scene loads.
using Steamworks;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    static SteamManager s_instance;
    bool m_initialized;
    bool m_tried;

    public static bool Initialized => Instance.m_initialized;

    static SteamManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                GameObject go = new GameObject("SteamManager");
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<SteamManager>();
            }
            s_instance.TryInit();
            return s_instance;
        }
    }

    /// <summary>Makes sure something pumps the callbacks queued by the platform calls.</summary>
    internal static void EnsurePump()
    {
        _ = Instance;
    }

    void TryInit()
    {
        if (!m_tried)
        {
            m_tried = true;
            m_initialized = SteamAPI.Init();
        }
    }

    void Awake()
    {
        if (s_instance != null && s_instance != this)
        {
            Destroy(gameObject);
            return;
        }
        s_instance = this;
        TryInit();
    }

    void Update()
    {
        if (m_initialized)
        {
            SteamAPI.RunCallbacks();
        }
    }

    void OnDestroy()
    {
        if (s_instance == this)
        {
            s_instance = null;
            if (m_initialized)
            {
                SteamAPI.Shutdown();
            }
        }
    }
}
