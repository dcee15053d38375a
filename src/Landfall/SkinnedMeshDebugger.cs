/*
 * Stores a skinned renderer and a bone list; it has no code.
 */
using UnityEngine;

namespace Landfall
{

    public class SkinnedMeshDebugger : MonoBehaviour
    {
        [SerializeField] private SkinnedMeshRenderer original;
        [SerializeField] private Transform[] affectingBones;
    }
}
