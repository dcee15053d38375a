using UnityEngine;

/// <summary>
/// The debug free camera's switch: while it is on, InputHandler takes no gameplay input.
/// </summary>
public class MainCamGodCam : MonoBehaviour
{
    public static bool godCam;
}
