/*
 * Declares an enum setting asset offering four anti-aliasing choices, shown and stored through the
 * generic enum setting logic.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace Landfall.Settings;
    
[CreateAssetMenu(menuName = "Landfall/Knightfall/Setting/Enum/AntiAlliasing")]
public class AntiAlliasingSetting : EnumSetting<AntiAlliasingSetting.Antialiasing>
{
    public enum Antialiasing
    {
        None,
        FXAA,
        SMAA,
        TAA
    }
}
