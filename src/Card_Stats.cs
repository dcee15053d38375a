/*
 * When the card is applied, adds its PlayerStats to the receiving player's stats.
 */
using UnityEngine;

public class Card_Stats : MonoBehaviour, IApplyToPlayer
{
    public PlayerStats stats;
    public void ApplyToPlayer(Player player)
    {

        player.stats.AddStats(stats);
    }
}
