/*
 * Gives every corner of a procedural image the same radius, redrawing it when Radius is set.
 */
using UnityEngine;
using UnityEngine.UI.ProceduralImage;

[ModifierID("Uniform")]
public class UniformModifier : ProceduralImageModifier
{
	[SerializeField]
	private float radius;

	public float Radius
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
		return new Vector4(radius, radius, radius, radius);
	}
}
