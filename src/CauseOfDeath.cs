/*
 * Maps a cause of death to the flavour text shown for it.
 */
using UnityEngine;

public static class CauseOfDeath
{
	public static string GetFlavourText(CauseOfDeathType type, string partnerName)
	{
		return type switch
		{
			CauseOfDeathType.BOMB => "Your magnificent armour could sadly not withstand the ferociousness of the blast ", 
			CauseOfDeathType.KICK => "Your splendid armour buckled under the force of the boot", 
			CauseOfDeathType.BULLET => "Your shining armour could not save you from the savagery of a bullet", 
			CauseOfDeathType.FREEZE => "Not even the warmth of " + partnerName + " could fend off the cold of the night", 
			CauseOfDeathType.FREEZE_ALONE => "", 
			CauseOfDeathType.HEARTBREAK_ROSE => "Your heart shattered into countless pieces as you saw the rose whisked away by another", 
			CauseOfDeathType.HEARTBREAK_HORSE => "Your hearts slowly withered as the distance between you and your beloved steed grew", 
			_ => type.ToString(), 
		};
	}
}
