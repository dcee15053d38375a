using UnityEngine;

/// <summary>
/// The HUD canvas, reachable from anywhere so a cutscene can hide it.
/// </summary>
public class MainCanvas : MonoBehaviour
{
    public static MainCanvas instance;

    public Canvas canvas;

    private void Awake()
    {
        instance = this;
        canvas = GetComponent<Canvas>();
    }
}
