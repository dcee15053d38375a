/// <summary>
/// Card part run for each projectile its holder fires.
/// </summary>
public interface IFireProjectile
{
    void FireProjectile(Projectile projectile, Player player, int stacks);
}
