/*
 * At start, recolors this object's particle start color or mesh emission to its owning
 * SpawnedObject's hue and saturation while keeping its own brightness. It does nothing if there is
 * no owner, the owner is black, or the current color is black.
 */
using UnityEngine;

public class SpawnedObjectColor : MonoBehaviour {
	private void Start() {
		SpawnedObject owner = GetComponentInParent<SpawnedObject>();
		if (!owner || owner.color == Color.black) {
			return;
		}
		Color startCol = Color.black;
		ParticleSystem parts = GetComponent<ParticleSystem>();
		ParticleSystem.MainModule main = default(ParticleSystem.MainModule);
		if (parts) {
			main = parts.main;
			startCol = main.startColor.color;
		}
		MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
		if (meshRenderer) {
			// If both a particle system and a mesh are present, the emission color read here
			// replaces the particle color as the source.
			startCol = meshRenderer.material.GetColor("_EmissionColor");
		}
		if (startCol == Color.black) {
			return;
		}
		float startH = 1f;
		float startS = 1f;
		float startV = 1f;
		float ownerH = 1f;
		float ownerS = 1f;
		float ownerV = 1f;
		Color.RGBToHSV(startCol, out startH, out startS, out startV);
		Color.RGBToHSV(owner.color, out ownerH, out ownerS, out ownerV);
		// For example, a start of (0.5,0,0) has HSV (0,1,0.5) and a pure-blue owner has HSV
		// (0.667,1,1), giving (0,0,0.5).
		startH = ownerH;
		startS = ownerS;
		startCol = Color.HSVToRGB(startH, startS, startV);
		if (meshRenderer) {
			meshRenderer.material.SetColor("_EmissionColor", startCol);
		}
		if (parts) {
			ParticleSystem.MinMaxGradient g = main.startColor;
			g.color = startCol;
			g.colorMin = startCol;
			g.colorMax = startCol;
			main.startColor = g;
		}
	}
}
