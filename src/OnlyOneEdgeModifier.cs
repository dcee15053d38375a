/*
 * Rounds only the two corners along one chosen edge of a procedural image with a single radius;
 * changing Radius or Side marks the vertices dirty.
 */
using UnityEngine;
using UnityEngine.UI.ProceduralImage;

[ModifierID("Only One Edge")]
public class OnlyOneEdgeModifier : ProceduralImageModifier
{
	public enum ProceduralImageEdge
	{
		Top,
		Bottom,
		Left,
		Right
	}

	[SerializeField]
	private float radius;

	[SerializeField]
	private ProceduralImageEdge side;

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

	public ProceduralImageEdge Side
	{
		get
		{
			return side;
		}
		set
		{
			side = value;
			_Graphic.SetVerticesDirty();
		}
	}

	/// <summary>
	/// The components run in a ring, so each edge sets two neighbours: Top sets x and y, Right y
	/// and z, Bottom z and w, and Left wraps round to w and x.
	/// </summary>
	public override Vector4 CalculateRadius(Rect imageRect)
	{
		switch (side)
		{
		case ProceduralImageEdge.Top:
			return new Vector4(radius, radius, 0f, 0f);
		case ProceduralImageEdge.Right:
			return new Vector4(0f, radius, radius, 0f);
		case ProceduralImageEdge.Bottom:
			return new Vector4(0f, 0f, radius, radius);
		case ProceduralImageEdge.Left:
			return new Vector4(radius, 0f, 0f, radius);
		default:
			return new Vector4(0f, 0f, 0f, 0f);
		}
	}
}
