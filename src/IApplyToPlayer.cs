/// <summary>
/// Card part run when the card is given to a player (CardUpgrade.ApplyToPlayer).
/// </summary>
public interface IApplyToPlayer
{
    void ApplyToPlayer(Player player);
}
