/*
 * Fans each card event out to every component on this object that implements the matching
 * interface: projectile hits, projectile fires and applying the card to a player. The card's
 * behaviour is therefore defined by which components sit on it.
 */
using UnityEngine;

public class CardUpgrade : MonoBehaviour
{
    public void ProjectileHit(ProjectileHitData hit, Player player, int stacks)
    {
        // GetComponents runs on every call, so components added or removed at runtime take effect
        // on the next event.
        IProjectileHit[] interfaces = GetComponents<IProjectileHit>();
        foreach (IProjectileHit interf in interfaces)
        {
            interf.ProjectileHit(hit, player, stacks);
        }
    }

    public void FireProjectile(Projectile projectile, Player player, int stacks)
    {
        IFireProjectile[] interfaces = GetComponents<IFireProjectile>();
        foreach (IFireProjectile interf in interfaces)
        {
            interf.FireProjectile(projectile, player, stacks);
        }
    }

    internal void ApplyToPlayer(Player player)
    {
        IApplyToPlayer[] interfaces = GetComponents<IApplyToPlayer>();
        foreach (IApplyToPlayer interf in interfaces)
        {
            interf.ApplyToPlayer(player);
        }
    }
}
