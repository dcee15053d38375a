/*
 * Swap replaces every material slot on every active child renderer with mat, writing through
 * sharedMaterials.
 */
using UnityEngine;

public class SetMats : MonoBehaviour {
	public Material mat;

	public void Swap() {
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		for (int i = 0; i < renderers.Length; i++) {
			Material[] materials = renderers[i].sharedMaterials;
			for (int j = 0; j < materials.Length; j++) {
				materials[j] = mat;
			}
			renderers[i].sharedMaterials = materials;
		}
	}
}
