/*
 * Tints a fired projectile's SpawnedObject. Pure black counts as untinted and is simply replaced
 * by this card's color; any other existing tint is blended halfway toward this card's color in HSV
 * space.
 */
using UnityEngine;

public class Card_ProjectileColor : MonoBehaviour, IFireProjectile
{
    public Color color;
    public void FireProjectile(Projectile projectile, Player player, int stacks)
    {
        var spawnedObject = projectile.GetComponent<SpawnedObject>();
        // Black acts as the "no tint yet" marker, so the first color applied is used as is.
        if (spawnedObject.color == Color.black)
        {
            spawnedObject.color = color;
            return;
        }


        float hue1 = 1;
        float s1 = 1;
        float v1 = 1;
        float hue2 = 1;
        float s2 = 1;
        float v2 = 1;
        Color.RGBToHSV(spawnedObject.color, out hue1, out s1, out v1);
        Color.RGBToHSV(color, out hue2, out s2, out v2);
        // Hue is averaged linearly without wrapping. For example, hues 0.1 and 0.9 give 0.5, not a
        // hue near 0 or 1.
        hue1 = Mathf.Lerp(hue1, hue2, 0.5f);
        s1 = Mathf.Lerp(s1, s2, 0.5f);
        v1 = Mathf.Lerp(v1, v2, 0.5f);
        spawnedObject.color = Color.HSVToRGB(hue1, s1, v1);
    }
}
