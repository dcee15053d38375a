/*
 * Recolours chosen material slots with one of two team colours. Each target takes the first or
 * second colour, softened in HSV into a main and a darker secondary colour, and writes both to a
 * fresh copy of that slot's material, so other renderers sharing the original keep their look. The
 * integer overload looks both colours up in the colour table first.
 */
using System;
using UnityEngine;

namespace Landfall;

public class TeamColorable : MonoBehaviour
{
	public enum TeamColor
	{
		Player01Color,
		Player02Color
	}

	[Serializable]
	public class RendererTargets
	{
		public TeamColor TargetTeamColor;

		public Renderer renderer;

		public int materialIndex;
	}

	private static readonly int Color1 = Shader.PropertyToID("_Color1");

	private static readonly int Color0 = Shader.PropertyToID("_Color0");

	public RendererTargets[] MaterialTargets;

	public void SetColor(int c1, int c2)
	{
		SetColor(ColorDatabase.Instance.colors[c1], ColorDatabase.Instance.colors[c2]);
	}

	public void SetColor(Color c1, Color c2)
	{
		// Outside play mode nothing happens, so edit-time calls never replace scene materials.
		if (!Application.isPlaying)
		{
			return;
		}
		foreach (RendererTargets rendererTargets in MaterialTargets)
		{
			Material[] sharedMaterials = rendererTargets.renderer.sharedMaterials;
			Color mainColor = ((rendererTargets.TargetTeamColor == TeamColor.Player01Color) ? c1 : c2);
			Color.RGBToHSV(mainColor, out var H, out var S, out var V);
			// Saturation is scaled to 65% and value to 85% (secondary 60%); pure red becomes about
			// RGB (0.85, 0.30, 0.30), secondary (0.6, 0.21, 0.21).
			mainColor = Color.HSVToRGB(H, S * 0.65f, V * 0.85f);
			Color secondaryColor = Color.HSVToRGB(H, S * 0.65f, V * 0.6f);
			sharedMaterials[rendererTargets.materialIndex] = UnityEngine.Object.Instantiate(sharedMaterials[rendererTargets.materialIndex]);
			sharedMaterials[rendererTargets.materialIndex].SetColor(Color1, mainColor);
			sharedMaterials[rendererTargets.materialIndex].SetColor(Color0, secondaryColor);
			rendererTargets.renderer.sharedMaterials = sharedMaterials;
		}
	}
}
