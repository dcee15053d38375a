// Stand-in for the outline post-processing effect (Bodega): its settings block in a post-processing profile.
using System;
using UnityEngine.Rendering.PostProcessing;

namespace Bodega
{
    [Serializable]
    public sealed class PostProcessOutline : PostProcessEffectSettings
    {
        /// <summary>Outline colour far from the camera.</summary>
        public ColorParameter farColor = new ColorParameter();
    }
}
