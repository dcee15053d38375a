/*
 * Holds only a configurable key; the class has no behavior of its own.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Photon.Pun;

public class DEBUG_TP_Here : MonoBehaviour
{
    public KeyCode key;

}
