/*
 * Shows the map arrow renderer only on the local player's own avatar, decided once at Start.
 */
using UnityEngine;

public class PlayerMapArrowHandler : MonoBehaviour
{
    void Start()
    {
        var player = GetComponentInParent<Player>();

        var visible = player != null && player == Player.localplayer;
        rendererToShow.enabled = visible;
    }

    public Renderer rendererToShow;
    static readonly int ColorProperty = Shader.PropertyToID("_Color");
}
