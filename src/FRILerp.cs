/*
 * Frame-rate independent smoothing helpers: each method moves from toward target by the fraction 1
 * - exp(-speed * deltaTime), so calling it every frame closes the gap at a rate set by speed,
 * whatever the frame rate.
 */
using UnityEngine;

public class FRILerp : MonoBehaviour
{
    void Start()
    {
        
    }

    /// <summary>
    /// Since (1 - t1)(1 - t2) equals exp(-speed * (dt1 + dt2)), two short frames leave the same
    /// remainder as one long one; speed 10 at dt 0.016 gives t ≈ 0.148. With useTimeScale false,
    /// unscaled time is used, so smoothing keeps going while time is scaled or paused.
    /// </summary>
    public static Vector3 Lerp(Vector3 from, Vector3 target, float speed, bool useTimeScale = true)
    {
        return Vector3.Lerp(from, target, 1 - Mathf.Exp(-speed * (useTimeScale ? Time.deltaTime : Time.unscaledDeltaTime)));
    }
    public static Vector3 LerpUnclamped(Vector3 from, Vector3 target, float speed)
    {
        return Vector3.LerpUnclamped(from, target, 1 - Mathf.Exp(-speed * Time.deltaTime));
    }


    public static float Lerp(float from, float target, float speed)
    {
        return Mathf.Lerp(from, target, 1 - Mathf.Exp(-speed * Time.deltaTime));
    }
    public static float LerpUnclamped(float from, float target, float speed)
    {
        return Mathf.LerpUnclamped(from, target, 1 - Mathf.Exp(-speed * Time.deltaTime));
    }


    public static Vector3 Slerp(Vector3 from, Vector3 target, float speed)
    {
        return Vector3.Slerp(from, target, 1 - Mathf.Exp(-speed * Time.deltaTime));
    }
    public static Vector3 SlerpUnclamped(Vector3 from, Vector3 target, float speed)
    {
        return Vector3.SlerpUnclamped(from, target, 1 - Mathf.Exp(-speed * Time.deltaTime));
    }

    public static Quaternion Lerp(Quaternion from, Quaternion target, float speed)
    {
        return Quaternion.Lerp(from, target, 1 - Mathf.Exp(-speed * Time.deltaTime));
    }
    public static Quaternion LerpUnclamped(Quaternion from, Quaternion target, float speed)
    {
        return Quaternion.LerpUnclamped(from, target, 1 - Mathf.Exp(-speed * Time.deltaTime));
    }
}
