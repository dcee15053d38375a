/*
 * Shows a header the first time a player enters this trigger near a farm. When the local player
 * enters, the header reports whether the town holds enemies. When a player from another team
 * enters, a knights header plays only if farm.HasLocalPlayer() is true. Each header plays at most
 * once per trigger instance.
 */
using Photon.Pun;
using UnityEngine;

public class ApproachTownTrigger : MonoBehaviour
{
    Farm farm;
    private bool hasPlayedApproachSelf;
    private bool hasPlayerApproachOther;
    private void Start()
    {
        farm = GetComponentInParent<Farm>();
        gameObject.layer = 10;
    }

    void OnTriggerEnter(Collider other)
    {
        // Reads the Player from the collider's root, so any child collider of a player counts;
        // roots without a Player are ignored.
        Player player = other.transform.root.GetComponent<Player>();
        if (!player)
            return;

        if (player == Player.localplayer)
        {
            if (!hasPlayedApproachSelf)
            {
                HeaderHandler.instance.PlayerHeader(farm.HasEnemeies(Player.localplayer) ? HeaderType.TownNearby_Occupied : HeaderType.TownNearby_Empty,"");
                hasPlayedApproachSelf = true;
            }
        }
        else if(player.TeamID != Player.localplayer.TeamID)
        {
            if (!hasPlayerApproachOther)
            {
                // The flag is set only when the header actually plays, so a later enemy entry can
                // still show it once the local player is present.
                if (farm.HasLocalPlayer())
                {
                    HeaderHandler.instance.PlayerHeader(HeaderType.Knights,"");
                    hasPlayerApproachOther = true;
                }
            }    
        }
    }
}
