/*
 * Drives the camera's field of view each frame by smoothing it toward the FOV setting, narrowing
 * it while the right mouse button is held, and scaling it by the local player's speed. It also
 * applies the antialiasing mode from the video settings.
 */
using Landfall.Settings;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class ActiveCamera : MonoBehaviour
{
	public FloatSetting fieldOfViewSetting;

	public static ActiveCamera instance;

	internal Camera cam;

	/// <summary>
	/// The zoom target is this fraction of the set FOV, so a setting of 90 becomes 67.5.
	/// </summary>
	private float zoomFovM = 0.75f;

	private float zoomVel;

	private float currentFov;

	private void Awake()
	{
		cam = GetComponent<Camera>();
		instance = this;
		if (fieldOfViewSetting)
		{
			currentFov = fieldOfViewSetting.value;
		}
	}

	private void Start()
	{
		ApplyAASettings();
	}

	/// <summary>
	/// Static so that settings code can reapply antialiasing at any time. It does nothing until a
	/// camera has run Awake.
	/// </summary>
	public static void ApplyAASettings()
	{
		if (instance == null)
		{
			return;
		}
		PostProcessLayer postProcessLayer = instance.GetComponent<PostProcessLayer>();
		AntiAlliasingSetting antiAlliasingSetting = SettingsHandler.Q<AntiAlliasingSetting>("setting_video_aa");
		if (postProcessLayer != null)
		{
			postProcessLayer.antialiasingMode = (PostProcessLayer.Antialiasing)antiAlliasingSetting.value;
		}
	}

	private void Update()
	{
		if (!fieldOfViewSetting)
		{
			return;
		}
		float targetFov = fieldOfViewSetting.value;
		if (InputHandler.RightMouseButton.GetKey())
		{
			targetFov *= zoomFovM;
		}
		// Spring-like smoothing: the velocity eases toward eight times the remaining FOV gap, then
		// is integrated into currentFov.
		zoomVel = FRILerp.Lerp(zoomVel, (targetFov - currentFov) * 8f, 20f);
		currentFov += zoomVel * Time.deltaTime;
		float speedFovM = 1f;
		if (Player.localplayer)
		{
			speedFovM *= Player.localplayer.data.speedM;
		}
		cam.fieldOfView = currentFov * speedFovM;
	}

	/// <summary>
	/// Ratio of current to set FOV, for example 0.75 when fully zoomed, used to scale sensitivity.
	/// </summary>
	internal float GetSensM()
	{
		return currentFov / fieldOfViewSetting.value;
	}
}
