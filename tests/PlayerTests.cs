// The player's jobs in the shooting range (7, 11-15) and the rules they rest on, driven through keys, the mouse
// and the network host as a player would.
using System.Linq;
using System.Reflection;
using Photon.Pun;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test loads the shooting range fresh through Range. Helpers then press keys, place and aim
/// the player, or apply damage directly, and the tests read the results from the player data, the
/// scene and EngineLoop.ErrorCount.
/// </summary>
public class PlayerTests
{
    private static Player Range()
    {
        Harness.Fresh();
        // Half a second after loading lets the local player spawn, so Player.localplayer is set
        // when Range returns it.
        Harness.Load("ShootingRange", 0.5f);
        return Player.localplayer;
    }

    private static void Press(KeyCode key, float hold = 0.05f)
    {
        EngineLoop.KeyDown(key);
        // The key is held for hold seconds, then released with a further 0.05 s run so key-up
        // handling has happened before the caller reads state. The default hold is a tap.
        EngineLoop.Run(hold);
        EngineLoop.KeyUp(key);
        EngineLoop.Run(0.05f);
    }

    /// <summary>
    /// Stands the player at pos, at rest, looking at target (or along +z).
    /// </summary>
    private static void Place(Player p, Vector3 pos, Vector3? target = null)
    {
        p.transform.position = pos;
        // Velocity is zeroed and 0.2 s is run so the body settles at the new spot before the head
        // position is used to aim.
        p.refs.rig.velocity = Vector3.zero;
        EngineLoop.Run(0.2f);
        // The default target is one metre ahead at height 1.7 above pos. The direction is taken
        // from the head.
        Vector3 d = (target ?? pos + Vector3.forward + Vector3.up * 1.7f) - p.GetHeadPos();
        // Yaw is atan2(x, z) in degrees, and pitch is minus asin(y / length), so looking up gives
        // a negative value. For example d = (1, 0, 1) gives yaw 45 and pitch 0.
        p.refs.cameraRot.x = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg;
        p.refs.cameraRot.y = -Mathf.Asin(d.y / d.magnitude) * Mathf.Rad2Deg;
        EngineLoop.Run(0.2f);
    }

    private static T Get<T>(object o, string field)
    {
        // Fields are read by reflection whether public or not. An unknown name makes GetField
        // return null, and the call on it then throws, so a misspelt field fails the test.
        return (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
    }

    private static T Find<T>(string name) where T : Component
    {
        // GameObject.Find only finds active objects, and a missing name throws on the GetComponent
        // call.
        return GameObject.Find(name).GetComponent<T>();
    }

    private static void Hurt(Component target, float damage, int owner = -1, CauseOfDeathType type = CauseOfDeathType.BULLET)
    {
        // Damage goes through Call_TakeDamage with a zero direction and the target's own position
        // as the hit point. Owner -1 is used where a test passes no shooter view id.
        target.GetComponent<Damagable>().Call_TakeDamage(new DamageData(damage, Vector3.zero, target.transform.position, owner, type));
    }

    private static Pickup[] Pickups()
    {
        // Only enabled pickups count, so the lists before and after a pickup or drop can be
        // compared.
        return Object.FindObjectsOfType<Pickup>().Where(x => x.enabled).ToArray();
    }

    private static Player Mate(string name, Vector3 pos)
    {
        // This registers a remote player on the network host and instantiates the Player prefab as
        // owned by it, so the tests get a second knight without a second client.
        return PhotonHost.InstantiateFor(PhotonHost.AddRemotePlayer(name), "Player", pos, Quaternion.identity).GetComponent<Player>();
    }

    [Fact]
    public void ShootingRange_SpawnsThePlayerFacingTheSpawn_DummiesDieAndRevive_TargetsDropLoot()
    {
        Player p = Range();
        Transform spawn = GameObject.Find("Spawn").transform;
        // The range runs in Photon's offline mode but still inside a room.
        Assert.True(PhotonNetwork.InRoom && PhotonNetwork.OfflineMode);
        Assert.Single(PlayerHandler.instance.CurrentPlayers);
        Assert.Equal(spawn.position.x, p.transform.position.x, 2);
        Assert.Equal(spawn.position.z, p.transform.position.z, 2);
        Assert.Equal(spawn.localEulerAngles.y, p.refs.cameraRot.transform.eulerAngles.y, 1);

        TargetPractice dummy = Find<TargetPractice>("TargetDummy0");
        Hurt(dummy, 60f);
        // 100 - 60 leaves 40. Then 40 - 60 - 10 reaches -20, so hp goes below zero.
        Assert.Equal(40f, dummy.hp);
        Hurt(dummy, 60f);
        Hurt(dummy, 10f);
        Assert.Equal(-20f, dummy.hp);
        // Just over two seconds after going down, the dummy is back at 100.
        EngineLoop.Run(2.1f);
        Assert.Equal(100f, dummy.hp);

        int loot = Pickups().Length;
        // Damage on a target object, owned by the player's view id, adds one enabled pickup within
        // 0.2 s.
        Hurt(Find<Damagable>("TargetObject0"), 25f, p.refs.view.ViewID);
        EngineLoop.Run(0.2f);
        Assert.Equal(loot + 1, Pickups().Length);
        Assert.Equal(0, EngineLoop.ErrorCount);
    }

    [Fact]
    public void Moving_WalksStandsJumpsTwiceCrouches_TheCameraFollowsLooksAndZooms()
    {
        Player p = Range();
        Place(p, Vector3.zero);
        // Holding W for a second carries the player more than 3 m along z while staying at ground
        // height.
        Press(KeyCode.W, 1f);
        Assert.True(p.transform.position.z > 3f);
        Assert.InRange(p.transform.position.y, -0.3f, 0.3f);

        Press(KeyCode.Space);
        EngineLoop.Run(0.3f);
        Assert.True(p.transform.position.y > 1f);
        // The second press in mid-air counts as a jump. The third press must leave jumpsUsed at 2.
        Press(KeyCode.Space);
        EngineLoop.Run(0.4f);
        Press(KeyCode.Space);
        Assert.Equal(2, p.data.jumpsUsed);
        // Three seconds is enough to land back at ground height.
        EngineLoop.Run(3f);
        Assert.True(p.data.isGrounded);
        Assert.InRange(p.transform.position.y, -0.3f, 0.3f);

        // Crouch lasts only while LeftControl is held.
        EngineLoop.KeyDown(KeyCode.LeftControl);
        EngineLoop.Run(0.1f);
        Assert.True(p.data.isCrouching);
        EngineLoop.KeyUp(KeyCode.LeftControl);
        EngineLoop.Run(0.1f);
        Assert.False(p.data.isCrouching);

        float yaw = p.refs.cameraRot.x;
        // A positive Mouse X axis for a tenth of a second raises the yaw, while the camera stays
        // within a metre of the head.
        EngineLoop.SetAxis("Mouse X", 2f);
        EngineLoop.Run(0.1f);
        EngineLoop.SetAxis("Mouse X", 0f);
        Assert.True(p.refs.cameraRot.x > yaw);
        Assert.True(Vector3.Distance(ActiveCamera.instance.transform.position, p.GetHeadPos()) < 1f);
        float fov = ActiveCamera.instance.GetComponent<Camera>().fieldOfView;
        // Holding the right mouse button narrows the field of view by more than five degrees
        // within half a second.
        EngineLoop.KeyDown(KeyCode.Mouse1);
        EngineLoop.Run(0.5f);
        Assert.True(ActiveCamera.instance.GetComponent<Camera>().fieldOfView < fov - 5f);
        Assert.Equal(0, EngineLoop.ErrorCount);
    }

    [Fact]
    public void Gun_ShotFlashesHitsWithRangeFalloffAndPushes_AmmoCountsDown_RReloads_ACardChangesTheDamage()
    {
        Player p = Range();
        TargetPractice dummy = Find<TargetPractice>("TargetDummy1");
        // The player stands 30 m back, aiming a metre above the dummy.
        Place(p, new Vector3(0f, 0f, -30f), dummy.transform.position + Vector3.up);
        ParticleSystem muzzle = p.GetComponentInChildren<Gun_Particles>().GetComponentInChildren<ParticleSystem>();
        Assert.False(muzzle.isPlaying);
        Press(KeyCode.Mouse0);
        Assert.True(muzzle.isPlaying);
        EngineLoop.Run(0.5f);
        // 25 damage, 50 m flown: halfway from MinRange 20 to MaxRange 80 towards the 0.5 multiplier.
        Assert.InRange(100f - dummy.hp, 18f, 19.5f);
        // One shot takes the magazine from 8 to 7.
        Assert.Equal(7, p.data.bulletsLoaded);
        // The ammo counter on the gun in the hands shows the shots left.
        Assert.Equal("7", p.refs.holding.held.GetComponentInChildren<TMPro.TextMeshPro>().text);

        Press(KeyCode.R);
        Assert.True(p.data.isReloading);
        // 1.1 s covers the reload, which refills the magazine to 8 and leaves 29 in reserve.
        EngineLoop.Run(1.1f);
        Assert.Equal(8, p.data.bulletsLoaded);
        Assert.Equal(29, p.data.totalAmmo);

        // 2.5 s lets the card take effect before the next shot. If it sets Damage to 85, as weapon
        // 3 does in the items test, the same falloff gives 85 x 0.75 = 63.75, inside 60 to 66.
        p.AddCard(p.GetComponent<PlayerWeaponHandler>().weapons[3].weaponCard);
        EngineLoop.Run(2.5f);
        float hp = dummy.hp;
        Press(KeyCode.Mouse0);
        EngineLoop.Run(0.5f);
        Assert.InRange(hp - dummy.hp, 60f, 66f);

        // A knight of another team hit is pushed along the shot.
        Player target = Mate("Target", new Vector3(0f, 0f, -15f));
        PlayerHandler.instance.ChangePlayerTeam(target, 1);
        // It leaves the shooter's team, which keeps the shooter.
        Assert.True(PlayerHandler.TryGetTeam(p.TeamID, out Team mine));
        Assert.Equal(new[] { p }, mine.Players);
        EngineLoop.Run(1f);
        Press(KeyCode.Mouse0);
        // A shot fired along +z must leave the other team's knight moving at more than 3 m/s along
        // z.
        Assert.True(target.refs.rig.velocity.z > 3f);
        Assert.Equal(0, EngineLoop.ErrorCount);
    }

    [Fact]
    public void Gun_ReloadRules_FullMagazineRefused_EmptyMagazineReloadsItself_NoAmmoNoShot()
    {
        Player p = Range();
        Press(KeyCode.R);
        // R with a full magazine starts no reload.
        Assert.False(p.data.isReloading);

        // At ReloadSpeed 2 the magazine is full within half a second.
        p.stats.ReloadSpeed.baseValue = 2f;
        p.data.bulletsLoaded = 0;
        p.data.totalAmmo = 3;
        // An empty magazine reloads by itself. With only 3 in reserve, the magazine ends at 3 and
        // the reserve at 0.
        EngineLoop.Run(0.6f);
        Assert.Equal(3, p.data.bulletsLoaded);
        Assert.Equal(0, p.data.totalAmmo);

        p.data.bulletsLoaded = 0;
        // With the magazine and the reserve both empty, a click spawns no projectile and starts no
        // reload.
        Press(KeyCode.Mouse0);
        Assert.Empty(Object.FindObjectsOfType<Projectile>());
        Assert.False(p.data.isReloading);
    }

    [Fact]
    public void Death_ATeammateKilledBecomesAGhost_HoldingEOnItRevivesItWith25HP()
    {
        Player p = Range();
        // The player aims at chest height on the mate standing 2.5 m ahead.
        Place(p, Vector3.zero, new Vector3(0f, 0.8f, 2.5f));
        Player mate = Mate("Mate", new Vector3(0f, 0f, 2.5f));
        EngineLoop.Run(0.3f);
        // E on a living teammate starts no channel.
        Press(KeyCode.E);
        Assert.False(Get<bool>(p.data, "isChanneling"));

        // Life steal heals a share of the damage dealt.
        p.stats.LifeSteal.baseValue = 0.1f;
        p.data.currentHealthPercentage = 50f;
        // 60 on 100 leaves the mate at 40. A share of 0.1 x 60 = 6 heals the shooter from 50 to
        // 56.
        Hurt(mate, 60f, p.refs.view.ViewID, CauseOfDeathType.BOMB);
        Assert.Equal(40f, mate.data.currentHealthPercentage, 3);
        Assert.Equal(40f, mate.GetCurrentHealth(), 3);
        Assert.Equal(56f, p.data.currentHealthPercentage, 3);
        // The second bomb hit takes 40 to -20 and kills. The kick after death changes neither the
        // health nor the cause, which stays BOMB.
        Hurt(mate, 60f, p.refs.view.ViewID, CauseOfDeathType.BOMB);
        Hurt(mate, 60f, p.refs.view.ViewID, CauseOfDeathType.KICK);
        EngineLoop.Run(0.1f);
        Assert.True(Get<bool>(mate.data, "isGhost"));
        Assert.Equal(-20f, mate.data.currentHealthPercentage, 3);
        Assert.Equal(CauseOfDeathType.BOMB, mate.data.causeOfDeath);
        // The kill animation shows the victim's name.
        Assert.Equal("Mate", KillAnim.instance.GetComponentInChildren<TextMeshProUGUI>().text);

        // E on the ghost starts the channel. After 5.2 s the mate is alive again at 25.
        Press(KeyCode.E);
        Assert.True(Get<bool>(p.data, "isChanneling"));
        EngineLoop.Run(5.2f);
        Assert.False(Get<bool>(mate.data, "isGhost"));
        Assert.Equal(25f, mate.data.currentHealthPercentage);
        Assert.Equal(0, EngineLoop.ErrorCount);
    }

    [Fact]
    public void Items_KeysSwitch_BombHurtsAround_BandageHeals25_MapTakesTheLook_EPicksUpAmmoAndAWeaponCard_FKicks()
    {
        Player p = Range();
        TargetPractice dummy = Find<TargetPractice>("TargetDummy1");
        Place(p, new Vector3(0f, 0f, 1f));
        Press(KeyCode.Alpha2);
        // Key 2 switches the held object to the bomb.
        Assert.Equal(PlayerAnimationHandler.HeldObject.Bomb, p.data.currentHeldObject);
        Press(KeyCode.Mouse0);
        EngineLoop.Run(2f);
        // One throw takes one bomb and hurts the nearby dummy.
        Assert.Equal(1, Get<int>(p.data, "currentBombs"));
        Assert.True(dummy.hp < 100f);
        // Thrown along +x once the 3 s cooldown is over, the bomb rolls about the world z axis, so
        // its right stays along z.
        Place(p, new Vector3(0f, 0f, 1f), new Vector3(10f, 1.7f, 1f));
        // This run, added to the earlier runs, carries the time past the bomb cooldown before the
        // second throw.
        EngineLoop.Run(0.6f);
        Press(KeyCode.Mouse0);
        EngineLoop.Run(0.2f);
        Assert.Equal(-1f, Object.FindObjectOfType<TrejectoryFollower>().transform.right.z, 1);
        EngineLoop.Run(2f);
        Place(p, new Vector3(0f, 0f, 1f));

        Hurt(p, 50f, -1, CauseOfDeathType.KICK);
        Press(KeyCode.Alpha3);
        Press(KeyCode.Mouse0, 1.3f);
        // 50 damage leaves 50, one bandage held 1.3 s adds 25 for 75, and the bandage count drops
        // to 2.
        Assert.Equal(75f, p.data.currentHealthPercentage, 3);
        Assert.Equal(2, Get<int>(p.data, "currentBandage"));

        // With the map out the look moves the finger, not the camera, also once a knight joins.
        Press(KeyCode.Alpha4);
        Mate("Friend", new Vector3(20f, 0f, 0f));
        float yaw = p.refs.cameraRot.x;
        EngineLoop.SetAxis("Mouse X", 2f);
        EngineLoop.Run(0.1f);
        EngineLoop.SetAxis("Mouse X", 0f);
        Assert.Equal(yaw, p.refs.cameraRot.x);
        // The look axis moves the map finger to the right while the camera yaw stays exactly where
        // it was.
        Assert.True(MapHandler.instance.fingerPos.x > 0f);

        Press(KeyCode.Alpha1);
        Vector3 front = p.GetHeadPos() + Vector3.forward * 2f;
        // Item 0 is the ammo pickup in these tests. Taking it with E raises the reserve to 35.
        LootDatabase.instance.DropItem(0, front, Quaternion.identity);
        Press(KeyCode.E);
        Assert.Equal(35, p.data.totalAmmo);

        Press(KeyCode.L);
        // After L, exactly one enabled pickup with weaponID 3 must be lying in the range, or
        // Single throws.
        Pickup sniper = Pickups().Single(x => x.weaponID == 3);
        Place(p, p.transform.position, sniper.transform.position);
        Press(KeyCode.E);
        EngineLoop.Run(0.6f);
        // Taking weapon 3 sets Damage to 85, and the gun held before lies as a weapon pickup with
        // weaponID 0.
        Assert.Equal(85f, p.stats.Damage.GetValue());
        Assert.Contains(Pickups(), x => x.itemType == Pickup.ItemType.Weapon && x.weaponID == 0);

        TargetPractice kicked = Find<TargetPractice>("TargetDummy0");
        Place(p, new Vector3(-6f, 0f, 18.6f), kicked.transform.position + Vector3.up * 1.7f);
        // F kicks the dummy the player faces from close range, and the kick lowers its hp.
        Press(KeyCode.F);
        EngineLoop.Run(0.5f);
        Assert.True(kicked.hp < 100f);
        Assert.Equal(0, EngineLoop.ErrorCount);
    }

    [Fact]
    public void Pickups_AnUnknownWeaponKeepsTheGun_TheNearestInViewIsTaken_StopAtTheCap_AndAFullPlayerLeavesThePickupLying()
    {
        Player p = Range();
        Place(p, Vector3.zero);
        LootDatabase.instance.DropItem(4, p.GetHeadPos() + Vector3.forward * 2f, Quaternion.identity);
        // The dropped weapon pickup's weaponID is set to 9. E still takes it, and no error may be
        // logged.
        Pickups().Single().weaponID = 9;
        Press(KeyCode.E);
        EngineLoop.Run(0.6f);
        Assert.Empty(Pickups());
        Assert.Equal(0, EngineLoop.ErrorCount);

        // The farther pickup comes first in the cast; the nearer one is taken.
        LootDatabase.instance.DropItem(2, p.GetHeadPos() + Vector3.forward * 4f, Quaternion.identity);
        // A reserve of 38 lets one ammo pickup reach the cap, so the reserve stops at 40 and does
        // not go beyond it.
        p.data.totalAmmo = 38;
        LootDatabase.instance.DropItem(0, p.GetHeadPos() + Vector3.forward * 2f, Quaternion.identity);
        Press(KeyCode.E);
        Assert.Equal(40, p.data.totalAmmo);
        Assert.Equal(2, Get<int>(p.data, "currentBombs"));
        LootDatabase.instance.DropItem(0, p.GetHeadPos() + Vector3.forward * 2f, Quaternion.identity);
        // With the reserve at the cap, E leaves the ammo pickup lying within 3 m of the player.
        Press(KeyCode.E);
        Assert.Equal(40, p.data.totalAmmo);
        Assert.Contains(Pickups(), x => x.itemType == Pickup.ItemType.Ammo && Vector3.Distance(x.transform.position, p.transform.position) < 3f);
    }

    [Fact]
    public void Horse_EMountsTheDriverSeat_WRidesIt_PickupsAreCollected_EDismounts()
    {
        Player p = Range();
        Horse horse = Find<Horse>("Horse");
        Place(p, horse.transform.position + new Vector3(0f, 0f, -3f), horse.transform.position + Vector3.up);
        // E near the horse seats the player in seat 0 and makes the body kinematic, so the horse
        // carries it.
        Press(KeyCode.E);
        Assert.Same(p, horse.seats[0].occupant);
        Assert.True(p.refs.rig.isKinematic);

        float z = horse.transform.position.z;
        EngineLoop.KeyDown(KeyCode.W);
        EngineLoop.Run(2f);
        // W on the horse covers more than 20 m in 2 s, with the player kept within half a metre of
        // the seat.
        Assert.True(horse.transform.position.z - z > 20f);
        Assert.True(Vector3.Distance(p.refs.horsePivot.position, horse.seats[0].seatPos.position) < 0.5f);
        // Ammo dropped 3 m ahead of the moving horse is collected while riding, raising the
        // reserve to 35.
        LootDatabase.instance.DropItem(0, horse.transform.position + horse.transform.forward * 3f, Quaternion.identity);
        EngineLoop.Run(0.2f);
        EngineLoop.KeyUp(KeyCode.W);
        Assert.Equal(35, p.data.totalAmmo);

        EngineLoop.Run(2f);
        Press(KeyCode.E);
        Assert.Null(horse.seats[0].occupant);
        // E after dismounting clears the seat and hands the body back to physics.
        Assert.False(p.refs.rig.isKinematic);
        Assert.Equal(0, EngineLoop.ErrorCount);
    }

    [Fact]
    public void Horse_AFullHorseSaysSo_TheFirstHorseNearIsBeloved_FarFromItTheHeartBreaks()
    {
        Player p = Range();
        Horse horse = Find<Horse>("Horse");
        Place(p, horse.transform.position + new Vector3(0f, 0f, -3f), horse.transform.position + Vector3.up);
        Player rider = Mate("Rider", horse.transform.position);
        Player passenger = Mate("Passenger", horse.transform.position);
        EngineLoop.Run(0.1f);
        // Both seats are filled through the RPC directly, so E finds no free seat.
        horse.RPCA_EnterSeat(rider.refs.view.ViewID, 0);
        horse.RPCA_EnterSeat(passenger.refs.view.ViewID, 1);
        Press(KeyCode.E);
        // The true argument also searches inactive children, so the text is found even if the
        // notification has already hidden.
        Assert.Equal("Horse is full", NotificationHandler.instance.GetComponentInChildren<TextMeshProUGUI>(true).text);
        Assert.Null(Get<object>(p.data, "currentSeat"));

        p.data.needHorse = true;
        // With needHorse set, the nearest horse becomes the beloved horse within a tenth of a
        // second.
        EngineLoop.Run(0.1f);
        Assert.Same(horse, Get<Horse>(p.data, "belovedHorse"));
        Place(p, horse.transform.position + new Vector3(250f, 0f, 0f));
        // 1.1 s spent 250 m from the beloved horse must cost between 5 and 20 percent health.
        EngineLoop.Run(1.1f);
        Assert.InRange(p.data.currentHealthPercentage, 80f, 95f);
    }
}
