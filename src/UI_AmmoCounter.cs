/*
 * Shows how many shots the local player has left on an object spawned by that player, and swaps to
 * a reload ring while reloading. Start finds the player through SpawnedObject's spawner and
 * disables the counter for every other player.
 */
using Shapes;
using TMPro;
using UnityEngine;

public class UI_AmmoCounter : MonoBehaviour
{
    private TextMeshPro ammoText;
    private Disc reload;
    private Player player;

    private void Start()
    {
        player = GetComponentInParent<SpawnedObject>().spawner.GetComponent<Player>();
        ammoText = this.GetComponentInChildren<TextMeshPro>();
        // Passing true includes inactive children, since the ring is hidden while not reloading.
        reload = this.GetComponentInChildren<Disc>(true);

        if (!player.IsLocalPlayer())
        {
            enabled = false;
        }
    }

    private void Update()
    {
        // Bullets loaded divided by consumption per shot, formatted with no decimals. For example,
        // 12 loaded at 3 per shot shows "4".
        ammoText.text = (player.data.bulletsLoaded / player.stats.AmmoConsumption.GetValue()).ToString("F0");
        if (player.data.isReloading)
        {
            // The arc ends at progress × 2π, so a progress of 0.5 draws half a ring.
            reload.AngRadiansEnd = Mathf.PI * 2 * player.data.reloadingProgress;
            reload.gameObject.SetActive(true);
            ammoText.gameObject.SetActive(false);
        }
        else
        {
            reload.gameObject.SetActive(false);
            ammoText.gameObject.SetActive(true);
        }
    }
}
