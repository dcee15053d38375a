/*
 * Rebinds the source skinned mesh to the target's skeleton. Each source bone is matched by
 * GameObject name to a target bone, and the source bone array is then refilled with those target
 * transforms in the source's own index order, so its bone weights still line up. The source also
 * takes the target's root bone.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Landfall
{
    public class SkinningOrderRetargeter : SerializedMonoBehaviour
    {
        public SkinnedMeshRenderer source;
        public SkinnedMeshRenderer target;

        public Dictionary<int, int> retargtedBoneIndexLookup;

        public void Retarget()
        {
            int FindTargetBoneIndexWithName(string boneName)
            {
                // Linear search; the first bone with a matching name wins.
                for (int i = 0; i < target.bones.Length; i++)
                {
                    if (target.bones[i].gameObject.name == boneName)
                    {
                        return i;
                    }
                }

                // Any unmatched source bone aborts Retarget before the source renderer is changed.
                throw new Exception("Could not find target bone with name " + boneName);
            }

            retargtedBoneIndexLookup = new Dictionary<int, int>();

            for (int i = 0; i < source.bones.Length; i++)
            {
                Transform bone = source.bones[i];
                int targetBoneIndex = FindTargetBoneIndexWithName(bone.gameObject.name);

                retargtedBoneIndexLookup.Add(i, targetBoneIndex);
            }

            source.rootBone = target.rootBone;

            var sortedBones = new Transform[source.bones.Length];
            
            for (int i = 0; i < source.bones.Length; i++)
            {
                sortedBones[i] = target.bones[retargtedBoneIndexLookup[i]];
            }

            source.bones = sortedBones;
        }
    }
}
