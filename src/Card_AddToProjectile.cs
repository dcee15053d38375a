/*
 * On each projectile fire, instantiates every configured prefab at the projectile's position and
 * rotation, as a child of the projectile.
 */
using System.Collections.Generic;
using UnityEngine;

public class Card_AddToProjectile : MonoBehaviour, IFireProjectile
{
    public List<ProjectileAdds> toAdd;
    public void FireProjectile(Projectile projectile, Player player, int stacks)
    {
        for (int i = 0; i < toAdd.Count; i++)
        {
            toAdd[i].AddToProjectile(projectile, player, stacks);
        }
    }
}

[System.Serializable]
public class ProjectileAdds
{
    public GameObject toAdd;
    public void AddToProjectile(Projectile proj, Player player, int stacks)
    {
        // Parenting to the projectile makes the added object follow it and get destroyed along
        // with it.
        Object.Instantiate(toAdd, proj.transform.position, proj.transform.rotation, proj.transform);
    }
}
