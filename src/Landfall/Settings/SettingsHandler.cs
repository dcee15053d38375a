/*
 * Singleton asset that collects every setting asset, builds a lookup by serialized name, saves and
 * loads all settings, and applies them to video, audio mixer, camera, post volumes and server
 * region. Initialize must run before Q, SaveSettings or LoadSettings, since those use the static
 * tables it fills. Post-process volume configurators register themselves here and are reconfigured
 * whenever audio settings are applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Landfall.Network;
using Landfall.UI.SettingsUI;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Audio;

namespace Landfall.Settings
{
    /// <summary>
    /// Settings are stored in this class.
    /// Any setting can serialize and deserialize, and contains UI components for serlization
    /// </summary>
    [CreateAssetMenu(menuName = "Landfall/Knightfall/SettingsHandler")]
    public class SettingsHandler : SingletonAsset<SettingsHandler>
    {
        /// <summary>
        /// Each entry must implement IClientSetting. Any other entry becomes null in AllSettings
        /// and makes InitLists throw when it reads the name.
        /// </summary>
        public List<SerializedScriptableObject> SerializedSettings;
        public static IClientSetting[] AllSettings = Array.Empty<IClientSetting>();
        static Dictionary<string, IClientSetting> m_settingDB = new Dictionary<string, IClientSetting>();

        public AudioMixer mixer;
        public AudioMixerGroup soundEffectMixer;
        private List<MainPostVolumeConfigurator> configurators = new List<MainPostVolumeConfigurator>();

        public static void Initialize()
        {
            Debug.Log("Settings handler initialized!");
            // Must run once. Dictionary.Add throws on a second run or on two settings that share a
            // serialized name.
            Instance.InitLists();
        }

        public void InitLists()
        {
            AllSettings = SerializedSettings.Select(o => o as IClientSetting).ToArray();
            foreach (IClientSetting setting in AllSettings)
            {
                m_settingDB.Add(setting.GetSerializedName(), setting);
            }
        }

        /// <summary>
        /// Returns null, with a logged error, for an unknown name, and returns null without a log
        /// when the setting has a different type. The Apply methods here dereference the result
        /// directly.
        /// </summary>
        public static T Q<T>(string settingName) where T : class, IClientSetting
        {
            if (m_settingDB.ContainsKey(settingName))
            {
                return m_settingDB[settingName] as T;
            }

            Debug.LogError($"Failed to Query for setting {settingName}");
            return default;
        }

        public static void SaveSettings()
        {
            foreach (IClientSetting setting in AllSettings)
            {
                setting.Serialize();
            }

            // Flushes PlayerPrefs to disk after every setting has written its values.
            PlayerPrefs.Save();
        }

        public static void LoadSettings()
        {
            foreach (IClientSetting setting in AllSettings)
            {
                setting.Deserialize();
            }
        }

        /// <summary>
        /// Sets the screen to the stored resolution. A resolution never saved reads 0x0 and leaves
        /// the screen as it is.
        /// </summary>
        public static void ApplyVideoSettings()
        {
            var resolution = Q<ResolutionSetting>("setting_video_resolution").value;
            if (resolution.x > 0 && resolution.y > 0)
            {
                Screen.SetResolution(resolution.x, resolution.y, Screen.fullScreen);
            }
        }

        public static void ApplyAudioSettings()
        {
            // Stored volumes are percentages from 0 to 100 and are scaled to 0–1 before
            // conversion.
            FloatSetting master = Q<FloatSetting>("setting_audio_master");
            Instance.mixer.SetFloat("MasterVolume", ConvertVolume01ToDB(master.value / 100f));
            FloatSetting music = Q<FloatSetting>("setting_audio_music");
            Instance.mixer.SetFloat("MusicVolume", ConvertVolume01ToDB(music.value / 100f));
            FloatSetting sfx = Q<FloatSetting>("setting_audio_sfx");
            Instance.mixer.SetFloat("SFXVolume", ConvertVolume01ToDB(sfx.value / 100f));
            // Also reapplies anti-aliasing and every registered post volume, so this does more
            // than set the audio mix.
            ActiveCamera.ApplyAASettings();
            Instance.configurators.ForEach(configurator => configurator.Config());

            Debug.Log($"Applying sound mix settings {master.value}, {music.value}, {sfx.value}");
        }

        /// <summary>
        /// Computes a valid decibel value from a normalized volume float value.
        /// </summary>
        /// <param name="v">Normalized volume value from 0 - 1</param>
        /// <returns>Decibel value on logarithmic</returns>
        private static float ConvertVolume01ToDB(float v)
        {
            v = Mathf.Clamp(v, .001f, float.MaxValue);
            // Values under 0.01 (under 1%) return the -80 dB floor. Otherwise the result is
            // 30·log10(v), so 100% gives 0 dB and 50% gives about -9 dB.
            return v < 0.01f ? -80f : Mathf.Log10(v) * 30;
        }

        public static void RegisterVolumeConfig(MainPostVolumeConfigurator volume)
        {
            Instance.configurators.Add(volume);
            // Configures a volume as soon as it registers, so it matches the current settings
            // before the next apply.
            volume.Config();
        }

        public static void UnregisterVolumeConfig(MainPostVolumeConfigurator volume)
        {
            Instance.configurators.Remove(volume);
        }

        public static void ApplyRegion()
        {
            string region = Q<RegionSetting>("setting_region").GetRegionToken();
            
            // Without a connector nothing is applied, though the token has already been read.
            if (!PhotonServerConnector.Instance) return;
            
            // Returns only when a Steam lobby exists and this client is not its master. With no
            // lobby the pattern fails and the region is still validated.
            if (PhotonServerConnector.SteamLobby is { IsMaster: false }) return;
            
            PhotonServerConnector.Instance.ValidateRegion(region, true, null);
        }
    }
}
