/// <summary>
/// The banners HeaderHandler.PlayerHeader shows.
/// </summary>
public enum HeaderType
{
	Knights,
	TownNearby_Empty,
	TownNearby_Occupied,
	EnterTown_Empty,
	EnterTown_Occupied,
	Nightfall,
	Dawn
}
