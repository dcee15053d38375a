/*
 * Holds the art prefab that CardRendering instantiates under its render camera.
 */
using UnityEngine;

public class CardUIInfo : MonoBehaviour
{
    public GameObject cardArt;
}
