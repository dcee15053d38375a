/*
 * Supplies four independently set corner radii to a procedural image, and redraws it when Radius
 * is assigned through the property.
 */
using UnityEngine;
using UnityEngine.UI.ProceduralImage;

[ModifierID("Free")]
public class FreeModifier : ProceduralImageModifier
{
	[SerializeField]
	private Vector4 radius;

	public Vector4 Radius
	{
		get
		{
			return radius;
		}
		set
		{
			radius = value;
			_Graphic.SetVerticesDirty();
		}
	}

	public override Vector4 CalculateRadius(Rect imageRect)
	{
		return radius;
	}

	/// <summary>
	/// Clamps each radius to zero or more whenever the inspector changes it.
	/// </summary>
	protected void OnValidate()
	{
		radius.x = Mathf.Max(0f, radius.x);
		radius.y = Mathf.Max(0f, radius.y);
		radius.z = Mathf.Max(0f, radius.z);
		radius.w = Mathf.Max(0f, radius.w);
	}
}
