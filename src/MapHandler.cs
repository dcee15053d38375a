using UnityEngine;

/// <summary>
/// The map held in item slot 3; Pl_Items enables it while the map is out. Meanwhile the local
/// player's look input moves the finger across the map instead of turning the camera, and the
/// scroll wheel zooms it.
/// </summary>
public class MapHandler : MonoBehaviour
{
	public static MapHandler instance;

	/// <summary>
	/// Finger position on the map, -1 to 1 on each axis.
	/// </summary>
	public Vector2 fingerPos;

	public float scrollDelta;

	public float fingerSpeed = 0.02f;

	public float minZoom = 1f;

	public float maxZoom = 4f;

	private float zoom = 1f;

	private void Awake()
	{
		instance = this;
		// No map is held until an item switch selects it.
		enabled = false;
	}

	private void Update()
	{
		fingerPos += Player.localplayer.refs.input.lookInput * fingerSpeed;
		fingerPos = new Vector2(Mathf.Clamp(fingerPos.x, -1f, 1f), Mathf.Clamp(fingerPos.y, -1f, 1f));
		scrollDelta = Input.GetAxis("Mouse ScrollWheel");
		zoom = Mathf.Clamp(zoom + scrollDelta, minZoom, maxZoom);
	}

	/// <summary>
	/// Player arrows shrink as the map zooms in, so they keep their size on the page.
	/// </summary>
	public float ArrowSize()
	{
		return 1f / zoom;
	}
}
