// Shared set-up for the tests: one engine per process, so the tests run one at a time, each from a
// fresh engine, network and platform state, with the prefs and Steam storage in temporary folders.
using System;
using System.IO;
using Landfall;
using Photon.Pun;
using Steamworks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Harness
{
    static Harness()
    {
        string root = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_PREFS_DIR", Path.Combine(root, "prefs"));
        Environment.SetEnvironmentVariable("GAME_STEAM_STORAGE_DIR", Path.Combine(root, "steam"));
    }

    /// <summary>
    /// A clean engine with the host's scenes and prefabs registered and the start-up hook run.
    /// </summary>
    public static void Fresh()
    {
        GameHost.Register();
        EngineLoop.Reset();
        PhotonHost.Reset();
        SteamHost.Reset();
        // The party lobby outlives the menu scene, as in a running game; a fresh start has none.
        typeof(PhotonServerConnector).GetProperty(nameof(PhotonServerConnector.SteamLobby)).SetValue(null, null);
        ClientHandler.Initialize();
    }

    /// <summary>
    /// Loads a scene as the engine does and runs a few frames so Start and the first callbacks run.
    /// </summary>
    public static void Load(string scene, float seconds = 0.2f)
    {
        EngineLoop.LoadSceneNow(scene);
        EngineLoop.Run(seconds);
    }
}
