/*
 * Registers with SettingsHandler while enabled; Config reads the "settings_video_ao" bool and
 * switches ambient occlusion on this object's volume profile to match.
 */
using Landfall.Settings;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace Landfall
{
    public class MainPostVolumeConfigurator : MonoBehaviour
    {
        private void OnEnable()
        {
            SettingsHandler.RegisterVolumeConfig(this);
        }
        
        private void OnDisable()
        {
            SettingsHandler.UnregisterVolumeConfig(this);
        }

        public void Config()
        {
            bool aoOn = SettingsHandler.Q<BoolSetting>("settings_video_ao").value;
            
            
            var ao = GetComponent<PostProcessVolume>().profile.GetSetting<AmbientOcclusion>();
            // Sets both the parameter and the effect's active flag to the setting's value.
            ao.enabled.value = aoOn;
            ao.active = aoOn;
        }
    }
}
