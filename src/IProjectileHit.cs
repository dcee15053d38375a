/// <summary>
/// Card part run for each hit of a projectile its holder fired.
/// </summary>
public interface IProjectileHit
{
    void ProjectileHit(ProjectileHitData hit, Player player, int stacks);
}
