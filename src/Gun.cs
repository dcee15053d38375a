/*
 * Runs a player's gun. The local player's Update reads fire and reload input, and actions are
 * replicated through LandfallRPC, so every client runs RPCA_Fire and RPCA_Reload itself. Firing
 * sends the current bullet ID, and each client numbers new projectiles from it so IDs match;
 * RPCA_Hit uses that ID to find the registered Projectile and scale damage by distance. Ammo moves
 * between the magazine and the reserve in player.data through GetAmmo and Empty, and counter gates
 * the fire rate.
 */
using Landfall.Network;
using Photon.Pun;
using Sirenix.OdinInspector;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static PlayerAnimationHandler;

public class Gun : MonoBehaviour
{
    public GameObject projectile;

    public GameObject vfx_revolver;

    public GameObject vfx_glock;
    public GameObject vfx_sniper;
    public GameObject vfx_shotgun;

    public Transform vfxPos;

    public Player player;

    /// <summary>
    /// Seconds since the last shot; starting at 100 lets the first shot pass the FireRate check at
    /// once.
    /// </summary>
    private float counter = 100;

    private Coroutine reloadC;
    private int currentBulletID = 0;
    /// <summary>
    /// Bullet IDs mapped to the projectiles spawned on this client, so RPCA_Hit can find the bullet
    /// a hit refers to.
    /// </summary>
    private Dictionary<int, Projectile> bulletIDs = new Dictionary<int, Projectile>();

    public System.Action shootAction;

    /// <summary>
    /// Evaluated at the projectile count; scales per-projectile damage in ConfigureProjectile and
    /// the game-feel power in Shoot.
    /// </summary>
    public AnimationCurve nrOfProjToDmgCurve;
    private void Update()
    {
        if (!player.IsLocalPlayer())
        {
            return;
        }
        if (!Player.localplayer.CanDoActions())
        {
            return;
        }
        player.data.currentSpread = Mathf.Lerp(player.data.currentSpread, 0f, Time.deltaTime);
        // With an empty magazine, a reload starts by itself if reserve ammo remains; otherwise a
        // click only plays the primary animation. The return also keeps counter from advancing.
        if (player.data.bulletsLoaded <= 0)
        {
            if (player.data.totalAmmo > 0)
            {
                if (!player.data.isReloading)
                {
                    Reload(false);
                }
            }
            else if (InputHandler.LeftMouseButton.GetKeyDown())
            {
                player.refs.animationHandler.DidAction(ActionType.Primary);
            }
            return;
        }
        counter += Time.deltaTime;

        // A manual reload is refused while the magazine is already full.
        if (InputHandler.Reload.GetKeyDown() && player.data.bulletsLoaded != player.stats.Ammo.GetValueInt())
        {
            Reload(false);
        }
        // FireRate is the minimum number of seconds between shots. Above 0.3 the gun fires once
        // per click; at or below it, it keeps firing while the button is held.
        if (player.stats.FireRate.GetValue() > 0.3f)
        {
            if (InputHandler.LeftMouseButton.GetKeyDown())
            {
                Shoot();
            }
        }
        else if (InputHandler.LeftMouseButton.GetKey())
        {
            Shoot();
        }
    }
    public void Reload(bool forceRestartReload = false)
    {
        // Without forceRestartReload, a running reload is left alone; with it, the coroutine is
        // stopped so the reload starts over.
        if (!forceRestartReload && player.data.isReloading) return;
        if (forceRestartReload && player.data.isReloading)
        {
            if (reloadC != null) StopCoroutine(reloadC);
            reloadC = null;
        }
        // Empty returns loaded bullets to the reserve and clears isReloading before the reload is
        // sent to all clients.
        Empty();
        LandfallRPC.RPC(player.refs.view, nameof(RPCA_Reload), RpcTarget.All, LandfallRPC.RPCRange.Close);
    }

    [PunRPC]
    private void RPCA_Reload()
    {
        // Runs on every client; with no reserve ammo, nothing starts.
        if (player.data.totalAmmo <= 0) return;
        reloadC = StartCoroutine(Reloading());
        player.data.isReloading = true;
        player.refs.animationHandler.DidAction(ActionType.Secondary);
    }

    private IEnumerator Reloading()
    {
        // t grows by deltaTime times ReloadSpeed, so a reload lasts about one second at
        // ReloadSpeed 1 and about half that at 2. Ammo is loaded once t passes 0.7, or after the
        // loop if it never did.
        float duration = 1f;
        float t = 0;
        bool gotAmmo = false;
        while (t < duration)
        {
            // If the component is disabled mid-reload, the reload is dropped, and ammo is loaded
            // only if t had already passed 0.7.
            if (!enabled)
            {
                reloadC = null;
                player.data.isReloading = false;
                yield break;
            }
            player.data.reloadingProgress = t / duration;
            t += Time.deltaTime * player.stats.ReloadSpeed.GetValue();
            if (t > 0.7f && !gotAmmo)
            {
                gotAmmo = true;
                GetAmmo();
            }

            yield return null;
        }
        if (!gotAmmo)
        {
            gotAmmo = true;
            GetAmmo();
        }
        // Lets the first shot after a reload pass the fire-rate check at once.
        counter = 100;
        player.data.isReloading = false;
        reloadC = null;
    }

    private void GetAmmo()
    {
        // Loads the smaller of reserve and magazine size, never below 0: with 20 in reserve and a
        // magazine of 12, 12 are loaded and 8 stay in reserve.
        int loaded = Mathf.Clamp(player.data.totalAmmo, 0, player.stats.Ammo.GetValueInt());
        player.data.totalAmmo -= loaded;
        player.data.bulletsLoaded = loaded;
    }

    public void Shoot()
    {
        if (counter < player.stats.FireRate.GetValue())
        {
            return;
        }
        if (player.data.isReloading)
        {
            return;
        }
        int nrOfProjectiles = player.stats.NrOfProjectiles.GetValueInt();
        if (player.IsLocalPlayer())
        {
            // Local feedback only; the LateUpdate calls run right away so the holding offsets
            // reflect this shot in the same frame.
            HoldingMotion.instance.Shoot();
            HoldingMotion.instance.LateUpdate();
            if (player.refs.holding)
            {
                player.refs.holding.LateUpdate();
            }
            // With Damage 40, one projectile, a curve value of 1 and FireRate 0.25, power is 40 ×
            // 1 × 1 × 0.5 = 20; a FireRate of 0.5 or more leaves it unscaled.
            float _shootpower = player.stats.Damage.GetValue() * Mathf.Pow(nrOfProjectiles, 0.85f) * nrOfProjToDmgCurve.Evaluate(nrOfProjectiles);
            _shootpower *= Mathf.Clamp(player.stats.FireRate.GetValue(), 0, 0.5f) * 2f;
            Gamefeel.instance.Shoot(_shootpower);
        }
        // Only the ID base is sent; each client derives the individual bullet IDs from it.
        Landfall.Network.LandfallRPC.RPC(player.refs.view, nameof(RPCA_Fire), RpcTarget.All, LandfallRPC.RPCRange.Far, currentBulletID);
    }

    [PunRPC]
    private void RPCA_Fire(int setBulletID)
    {
        // The muzzle effect is chosen in this order: several projectiles, damage above 75, damage
        // above 45, otherwise the last one.
        if (player.stats.NrOfProjectiles.GetValueInt() > 1)
        {
            Instantiate(vfx_shotgun, vfxPos.position, vfxPos.rotation);
        }
        else if (player.stats.Damage.GetValue() > 75)
        {
            Instantiate(vfx_sniper, vfxPos.position, vfxPos.rotation);
        }
        else if (player.stats.Damage.GetValue() > 45)
        {
            Instantiate(vfx_revolver, vfxPos.position, vfxPos.rotation);
        }
        else
        {
            Instantiate(vfx_glock, vfxPos.position, vfxPos.rotation);
        }
        player.refs.animationHandler.DidAction(ActionType.Primary);
        // Each projectile takes the next ID, so base 10 with three projectiles makes IDs 11, 12
        // and 13 on every client.
        this.currentBulletID = setBulletID;
        int nrOfProjectiles = player.stats.NrOfProjectiles.GetValueInt();
        for (int i = 0; i < nrOfProjectiles; i++)
        {
            currentBulletID++;
            // Below 1, a bullet is used only on IDs divisible by round(1 / consumption), so at 0.5
            // it is every second ID; otherwise the integer consumption is taken per projectile.
            if (player.stats.AmmoConsumption.GetValue() < 1)
            {
                if (currentBulletID % Mathf.RoundToInt(1 / player.stats.AmmoConsumption.GetValue()) == 0)
                {
                    player.data.bulletsLoaded--;
                }
            }
            else
            {
                player.data.bulletsLoaded -= player.stats.AmmoConsumption.GetValueInt();
            }
            counter = 0;
            shootAction?.Invoke();
            // A random Euler offset in degrees, scaled by Spread and by current spread; current
            // spread then moves 30% toward 1 per projectile, so later pellets and rapid shots
            // scatter more.
            Vector3 _spread = player.data.currentSpread * (Random.insideUnitSphere * player.stats.Spread.GetValue());
            GameObject _bullet = GameObject.Instantiate(projectile, player.refs.cameraRot.transform.position, player.refs.cameraRot.transform.rotation * Quaternion.Euler(_spread));
            ConfigureProjectile(_bullet, currentBulletID);
            player.data.currentSpread = Mathf.Lerp(player.data.currentSpread, 1f, 0.3f);
        }
        // Consumption can take the count below zero, so the magazine is clamped at 0.
        if (player.data.bulletsLoaded < 0)
        {
            player.data.bulletsLoaded = 0;
        }
    }

    [PunRPC]
    private void RPCA_Hit(Vector3 hitPoint, Vector3 hitNormal, int hitViewID, int bulletID)
    {
        // An unknown ID only logs an error, and no damage is applied.
        Projectile bullet = GetBulletFromID(bulletID);

        float multiplier = 1f;
        if (bullet)
        {
            // With MinRange 10 and MaxRange 50, a bullet that travelled 30 is halfway, so a
            // MaxRangeDamageMultiplier of 0.5 gives 0.75.
            multiplier = Mathf.Lerp(1, player.stats.MaxRangeDamageMultiplier.GetValue(), Mathf.InverseLerp(player.stats.MinRange.GetValue(), player.stats.MaxRange.GetValue(), bullet.distanceTravelled));
            Debug.Log(multiplier);
            bullet.UnpackHit(hitPoint, hitNormal, hitViewID);
        } 
        else
        {
            Debug.LogError("Colliding bullet did not exist");
        }
        PhotonView _hitView = PhotonNetwork.GetPhotonView(hitViewID);
        if(_hitView && bullet)
        {
            Damagable dmg = _hitView.transform.GetComponentInParent<Damagable>();
            if (dmg)
            {
                DamageData dmgData = new DamageData(bullet.damage, bullet.transform.forward, hitPoint, bullet.playerSpawner.refs.view.ViewID, CauseOfDeathType.BULLET);
                // Damage and force are applied here as plain method calls, not sent as RPCs.
                dmg.RPCA_TakeDamage(dmgData.damage * multiplier, dmgData.force, dmgData.position, dmgData.dmgOwner, (int)dmgData.damageType);
                dmg.RPCA_TakeForce(bullet.transform.forward * multiplier * bullet.knockback * bullet.DamageMultiplier());
            }
        }
    }
    private Projectile GetBulletFromID(int bulletID)
    {
        if (bulletIDs.ContainsKey(bulletID)) return bulletIDs[bulletID];
        return null;
    }
    public void ConfigureProjectile(GameObject bullet, int bulletID)
    {
        int nrOfProjectiles = player.stats.NrOfProjectiles.GetValueInt();
        float damageMultiplier = nrOfProjToDmgCurve.Evaluate(nrOfProjectiles);
        SpawnedObject.ConfigureNewObject(bullet, this.gameObject);
        Projectile projComponent = bullet.GetComponent<Projectile>();
        // The teammate's root is ignored for one second and the shooter's own transform for 0.2
        // seconds.
        Player mate = PlayerHandler.GetTeamMate();
        if (mate)
        {
            projComponent.IgonreRootFor(mate.transform.root, 1f);
        }
        projComponent.damage = player.stats.Damage.GetValue();
        projComponent.damage *= damageMultiplier;
        projComponent.bounces = player.stats.ProjectileBounces.GetValueInt();
        // Keeps the prefab's force direction but sets its length to ProjectileSpeed.
        projComponent.localForce = player.stats.ProjectileSpeed.GetValue() * projComponent.localForce.normalized;

        projComponent.IgonreRootFor(transform, 0.2f);
        // Scale moves 70% of the way toward the player's damage multiplier: a multiplier of 2
        // gives 1.7.
        projComponent.transform.localScale = Vector3.one * Mathf.Lerp(1, player.GetDamageMultiplier(), 0.7f);

        projComponent.bulletID = bulletID;
        projComponent.playerSpawner = player;
        player.FireProjectile(projComponent);

        // A projectile with a duplicate ID is still fired but not registered, so hits with that ID
        // find the first one.
        if (bulletIDs.ContainsKey(bulletID)) 
        {
            Debug.LogError($"SOLVONO PLZ FIX THIS, SEVERAL BULLET WITH ID: {bulletID}. MIGHT BE VEERY BAD");
            return;
        }
        bulletIDs.Add(bulletID, projComponent);
    }

    internal void Empty()
    {
        // Loaded bullets go back to the reserve, and StopAllCoroutines also ends a running reload.
        if(player.data.bulletsLoaded > 0)
        {
            player.data.totalAmmo += player.data.bulletsLoaded;
        }
        player.data.bulletsLoaded = 0;
        base.StopAllCoroutines();
        player.data.isReloading = false;
    }
}
