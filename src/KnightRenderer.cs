/*
 * Swaps every material slot on the attached renderer for one given material, or restores a saved
 * set, and turns shadows off or on to match. A lazy one-time init captures the renderer's starting
 * materials, so these methods can run before Start.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class KnightRenderer : MonoBehaviour
{
    bool inited;
    Renderer rend;
    List<Material> defaultMats = new List<Material>();
    void Start()
    {
        DoInit();
    }

    void DoInit()
    {
        // Captures the materials only once, so later calls never append the current, possibly
        // replaced, materials to the saved set.
        if (inited)
            return;
        rend = GetComponent<Renderer>();
        inited = true;

        defaultMats.AddRange(rend.sharedMaterials);
    }

    internal void ResetMats()
    {
        DoInit();
        // Restores the set captured by DoInit or last written by SetMatAndRepaceDefault.
        rend.sharedMaterials = defaultMats.ToArray();
        rend.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;

    }

    internal void SetGhostMat(Material ghostMat)
    {
        DoInit();
        var matList = rend.sharedMaterials;
        for (int i = 0; i < matList.Length; i++)
        {
            matList[i] = ghostMat;
        }
        rend.sharedMaterials = matList;
        rend.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
    }

    internal void SetMatAndRepaceDefault(Material ghostMat)
    {
        DoInit();
        var matList = rend.sharedMaterials;
        for (int i = 0; i < matList.Length; i++)
        {
            matList[i] = ghostMat;
        }
        rend.sharedMaterials = matList;
        // Makes the new material the one ResetMats restores; shadow casting mode is left
        // unchanged.
        defaultMats.Clear();
        defaultMats.AddRange(matList);
    }
}
