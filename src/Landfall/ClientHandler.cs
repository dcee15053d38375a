/*
 * Runs once before the first scene loads and prepares settings in a fixed order: initialize the
 * handler, load stored values, then apply video settings.
 */
using Landfall.Settings;
using UnityEngine;

namespace Landfall
{
    public static class ClientHandler
    {
        private static bool initialized;
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        public static void Initialize()
        {
            // Guard so that a repeated call does nothing.
            if (initialized)
                return;
            
            SettingsHandler.Initialize();
            SettingsHandler.LoadSettings();
            SettingsHandler.ApplyVideoSettings();

            Debug.Log("Initialized Client");
            
            initialized = true;
        }
    }
}
