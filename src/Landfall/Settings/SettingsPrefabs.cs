/*
 * Singleton asset that holds the UI prefabs for settings cells. The region and resolution settings
 * both use enumTypePrefab.
 */
using Landfall.Settings;
using UnityEngine;

namespace Landfall.Settings
{
    [CreateAssetMenu(menuName = "Landfall/Knightfall/Setting/Setting Prefab Database", fileName = "SettingsPrefabs")]
    public class SettingsPrefabs : SingletonAsset<SettingsPrefabs>
    {
        public GameObject enumTypePrefab;
        public GameObject floatTypePrefab;
    }
}
