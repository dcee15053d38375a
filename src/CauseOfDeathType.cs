/// <summary>
/// How a player died, in the order CauseOfDeath.GetFlavourText lists them; sent as an int through
/// Damagable's RPCs.
/// </summary>
public enum CauseOfDeathType
{
	BOMB,
	KICK,
	BULLET,
	FREEZE,
	FREEZE_ALONE,
	HEARTBREAK_ROSE,
	HEARTBREAK_HORSE
}
