/*
 * Only in the local player's hierarchy, makes every child SkinnedMeshRenderer update while
 * offscreen. Their bounds are then recomputed every frame instead of using the cached bounds.
 */
using Photon.Pun;
using UnityEngine;

public class FixSkinnedMeshRensLocalPlayer : MonoBehaviour
{
    void Start()
    {
        var player = GetComponentInParent<Player>();
        if (player && player.IsLocalPlayer())
        {
            var rens = GetComponentsInChildren<SkinnedMeshRenderer>();
            foreach (var ren in rens)
            {
                ren.updateWhenOffscreen = true;
            }
        }
    }
}
