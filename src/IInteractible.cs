/// <summary>
/// Something the local player can use with the interact key (Interact.cs) or by riding over it.
/// </summary>
public interface IInteractible
{
	void Interact(Player interactor);
}
