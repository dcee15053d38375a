// The prefabs the game instantiates by name, built in code: the player, the horse, the kick, the bomb and its
// explosion, the bullet with its effects, and the loot pickups with the weapon cards they carry.
using System.Collections.Generic;
using Landfall;
using Landfall.Settings;
using Photon.Pun;
using TMPro;
using UnityEngine;

/// <summary>
/// Register builds every prefab once, and WireSettings later connects settings to the Player
/// prefab. Loot is the only state kept between calls.
/// </summary>
public static class Prefabs
{
    /// <summary>
    /// Sets how many armour renderers each knight gets, which is also the length of
    /// KnightVisuals.armors.
    /// </summary>
    public const int ArmorCount = 3;

    /// <summary>
    /// LootDatabase.loot in order: H/J/K/L (DevCommanGiveGuns) drop 3 to 6, the weapons.
    /// </summary>
    public static GameObject[] Loot;

    /// <summary>
    /// Order matters here. The effects are made before the bullet and the explosion before the
    /// bomb, since each is passed in. Loot is assigned before the Player prefab is created, so
    /// BuildPlayer can index it.
    /// </summary>
    public static void Register()
    {
        GameObject flash = Effect("MuzzleFlash", 0.3f);
        GameObject hitEffect = Effect("BulletHit", 0.5f);
        // Only the hit effect gets SpawnedObjectColor; the muzzle flash does not.
        hitEffect.AddComponent<SpawnedObjectColor>();
        GameObject bullet = Bullet(hitEffect);
        GameObject bomb = Bomb(Explosion());
        GameObject kick = Kick();
        // Card index i goes with weaponID i and with Loot[3 + i]. The pistol is black with no
        // stats, so it gets no projectile colour. If stats add to the player's bases, the revolver
        // gets 25 + 25 = 50 damage and 8 - 2 = 6 rounds. The shotgun gets 1 + 5 = 6 projectiles, 4
        // rounds and 80 - 40 = 40 max range.
        CardUpgrade[] cards =
        {
            Card("Card_Pistol", Color.black),
            Card("Card_Revolver", Color.black, ("Damage", 25f), ("FireRate", 0.35f), ("Ammo", -2f)),
            Card("Card_Shotgun", new Color(1f, 0.5f, 0.1f), ("NrOfProjectiles", 5f), ("Spread", 6f), ("FireRate", 0.6f), ("Ammo", -4f), ("MaxRange", -40f)),
            Card("Card_Sniper", new Color(0.2f, 0.8f, 1f), ("Damage", 60f), ("FireRate", 1f), ("Ammo", -5f), ("ProjectileSpeed", 120f)),
        };
        // Entries 0 to 2 are ammo, bandage and bomb with weapon ID 0. Entries 3 to 6 are the
        // weapons with IDs 0 to 3.
        Loot = new[]
        {
            Pickup("Loot_Ammo", global::Pickup.ItemType.Ammo, 0), Pickup("Loot_Bandage", global::Pickup.ItemType.Bandage, 0),
            Pickup("Loot_Bomb", global::Pickup.ItemType.Bomb, 0), Pickup("Loot_Pistol", global::Pickup.ItemType.Weapon, 0),
            Pickup("Loot_Revolver", global::Pickup.ItemType.Weapon, 1), Pickup("Loot_Shotgun", global::Pickup.ItemType.Weapon, 2),
            Pickup("Loot_Sniper", global::Pickup.ItemType.Weapon, 3),
        };
        // The player builder closes over the bullet, flash, bomb, kick and cards made above.
        EngineLoop.CreatePrefab("Player", root => BuildPlayer(root, bullet, flash, bomb, kick, cards));
        EngineLoop.CreatePrefab("Horse", BuildHorse);
    }

    /// <summary>
    /// What the inspector points at settings assets, which exist only once the game has booted; each play
    /// scene calls this.
    /// </summary>
    public static void WireSettings()
    {
        // Resources.Load returns null when no Player prefab is found, and the GetComponent call
        // then throws. Pl_Input must be on the prefab's root.
        Resources.Load<GameObject>("Player").GetComponent<Pl_Input>().sensitivitySetting = SettingsHandler.Q<FloatSetting>("setting_input_sensitivity");
    }

    private static void BuildPlayer(GameObject root, GameObject bullet, GameObject flash, GameObject bomb, GameObject kick, CardUpgrade[] cards)
    {
        Transform t = root.transform;
        root.AddComponent<PhotonView>();
        root.AddComponent<Rigidbody>();
        Player player = root.AddComponent<Player>();
        // Stats sets base values by field name, so a name not found on PlayerStats fails at that
        // call.
        Stats(player.stats, ("Health", 100f), ("Speed", 50f), ("FireRate", 0.25f), ("Spread", 2f), ("ReloadSpeed", 1f), ("Ammo", 8f),
            ("NrOfProjectiles", 1f), ("Damage", 25f), ("ProjectileSpeed", 120f), ("AmmoConsumption", 1f), ("MinRange", 20f),
            ("MaxRange", 80f), ("MaxRangeDamageMultiplier", 0.5f), ("AbilityCooldown", 1f));
        root.AddComponent<Pl_Input>();
        Pl_Movement move = root.AddComponent<Pl_Movement>();
        move.jumpForce = 12f;
        move.standForce = 30f;
        move.standYDrag = 0.8f;
        // Stand force goes from 1 at 0 to 0 at 1.5, with flat ends.
        move.standCurve = Line(0f, 1f, 1.5f, 0f);
        move.rays = new[] { GameHost.Child(t, "FootRay").transform };
        // The single foot ray sits one unit above the root.
        move.rays[0].localPosition = Vector3.up;

        // The head: look pivot, muzzle, throw point and held items.
        PlayerCameraYRotation head = GameHost.Child<PlayerCameraYRotation>(t, "CameraPivot");
        // The pivot sits at height 1.7 and parents the muzzle, the throw point and the held items,
        // so all of them turn with it.
        head.transform.localPosition = new Vector3(0f, 1.7f, 0f);
        Transform muzzle = Point(head.transform, "Muzzle", new Vector3(0.3f, -0.2f, 0.8f));
        ParticleSystem.MainModule muzzleFlash = Particles(muzzle, "MuzzleParticles").main;
        muzzleFlash.loop = false;
        // Together with the lifetime below, this makes a one-shot burst: no looping, a 0.1 s
        // duration and a 0.1 s lifetime.
        muzzleFlash.duration = 0.1f;
        muzzleFlash.startLifetime = 0.1f;
        muzzle.gameObject.AddComponent<Gun_Particles>();
        muzzle.gameObject.AddComponent<Gun_Gamefeel>().effects.Add(new GameFeelEffect { worldShakeAmount = 3f });
        Transform throwPoint = Point(head.transform, "ThrowPoint", new Vector3(0.3f, 0f, 1f));
        Pl_Holding holding = GameHost.Child<Pl_Holding>(head.transform, "Holding");
        holding.switchCurve = AnimationCurve.EaseInOut(0f, 0f, 0.2f, 1f);
        holding.upCurve = AnimationCurve.EaseInOut(0f, 0f, 0.2f, 1f);
        GameHost.Child<CameraPosition>(head.transform, "CameraPosition");

        Gun gun = root.AddComponent<Gun>();
        gun.player = player;
        gun.projectile = bullet;
        // One muzzle-flash prefab serves all four weapon kinds.
        gun.vfx_glock = gun.vfx_revolver = gun.vfx_shotgun = gun.vfx_sniper = flash;
        gun.vfxPos = muzzle;
        // The curve falls from 1 at one projectile to 0.5 at six, with flat ends, so 3.5
        // projectiles give 0.75.
        gun.nrOfProjToDmgCurve = Line(1f, 1f, 6f, 0.5f);
        IKArm arm = GameHost.Child<IKArm>(head.transform, "Arm");
        arm.handTarget = GameHost.Child(arm.transform, "HandTarget").transform;
        Pl_Items items = root.AddComponent<Pl_Items>();
        // Each held model gets its own motion component, and only the gun's model gets the ammo
        // counter.
        items.gun = Held("HeldGun", true, typeof(ReloadRotation));
        items.bomb = Held("HeldBomb", false, typeof(HideWhenThrown));
        items.bandage = Held("HeldBandage", false, typeof(HideWhenHealed));
        Pl_Riding riding = root.AddComponent<Pl_Riding>();
        root.AddComponent<Damagable>();
        root.AddComponent<PL_Damagable>();
        // Assembly.GetType returns null when no type with that name exists in Player's assembly.
        GameHost.Set(root.AddComponent(typeof(Player).Assembly.GetType("GhostHandler")), "ghostMat", new Material(Shader.Find("Ghost"))); // an internal class of the game
        root.AddComponent<Pl_Revive>();
        root.AddComponent<Pl_Chanelling>();
        Pl_Kick kicking = root.AddComponent<Pl_Kick>();
        kicking.kickObject = kick;
        kicking.playerKickOFfset = new Vector3(0f, -0.7f, 1.8f);
        root.AddComponent<Healing>();
        Throwing throwing = root.AddComponent<Throwing>();
        throwing.projectile = bomb;
        throwing.spawnPos = throwPoint;
        root.AddComponent<Pl_FlagAndTrumpet>();
        root.AddComponent<SyncPlayerMovement>();
        PlayerWeaponHandler weapons = root.AddComponent<PlayerWeaponHandler>();
        for (int i = 0; i < cards.Length; i++)
        {
            // Loot[3 + i] needs three more loot entries than there are cards; seven entries
            // against four cards satisfies this.
            weapons.weapons.Add(new PlayerWeaponHandler.WeaponInstance { weaponID = i, weaponCard = cards[i], weaponPickup = Loot[3 + i] });
        }
        root.AddComponent<DevCommanGiveGuns>();

        CapsuleCollider body = GameHost.Child<CapsuleCollider>(t, "MainCollider");
        body.center = Vector3.up;
        body.radius = 0.4f;
        // The capsule is centred one unit up with a radius of 0.4.
        player.refs.mainCollider = body;

        // The seat pivot carries the body: Pl_Riding turns the two follow transforms to the seat.
        Transform pivot = GameHost.Child(t, "HorsePivot").transform;
        // HorsePivot sits one unit up and Visual one unit down beneath it. With the follow
        // transforms at zero offset, the visual therefore sits at the root's height.
        pivot.localPosition = Vector3.up;
        riding.onlyFollowPosition = GameHost.Child(pivot, "OnlyFollowPosition").transform;
        riding.followPositionAndRotation = GameHost.Child(riding.onlyFollowPosition, "FollowPositionAndRotation").transform;
        GameObject visual = GameHost.Child(riding.followPositionAndRotation, "Visual", typeof(Animator), typeof(PlayerAnimationHandler), typeof(PlayerSFXHandler));
        visual.transform.localPosition = Vector3.down;
        // The animation handler is given the head pivot as its yRot.
        visual.GetComponent<PlayerAnimationHandler>().yRot = head;
        PlayerSFXHandler sfx = visual.GetComponent<PlayerSFXHandler>();
        // These are three standalone sound instances made by Hud.Sfx.
        sfx.hitmarkSound = Hud.Sfx("Hitmark");
        sfx.killSound = Hud.Sfx("Kill");
        sfx.chatSound = Hud.Sfx("Chat");
        // The right hand is a point on the visual, so it moves with the riding follow transforms;
        // the flag hangs from it.
        player.refs.rightHand = Point(visual.transform, "RightHand", new Vector3(0.4f, 1.1f, 0.4f));
        Knight(visual.transform, "Knight", TeamColorable.TeamColor.Player01Color);

        // The flag in the hand waves and turns with the motion; the arrow above the player shows on the map.
        FlagWaving flag = GameHost.Child<FlagWaving>(player.refs.rightHand, "Flag");
        Transform cloth = GameHost.Child(flag.transform, "Cloth", typeof(MeshRenderer), typeof(FlagRotation)).transform;
        // The two bones lie along the cloth at -0.3 and -0.6 on z.
        flag.bones = new[] { Point(cloth, "Bone0", new Vector3(0f, 0f, -0.3f)), Point(cloth, "Bone1", new Vector3(0f, 0f, -0.6f)) };
        // Wave(0) peaks at time 0.25.
        flag.curve = Hud.Wave(0f);
        flag.amount = new Vector3(0f, 20f, 0f);
        flag.offset = 0.2f;
        flag.speed = 1f;
        GameObject arrow = GameHost.Child(t, "MapArrow", typeof(MeshRenderer), typeof(PlayerMapArrowHandler), typeof(PlayerArrowSize));
        // The arrow sits 30 units above the player.
        arrow.transform.localPosition = Vector3.up * 30f;
        arrow.GetComponent<PlayerMapArrowHandler>().rendererToShow = arrow.GetComponent<MeshRenderer>();

        // The animated rig; RigFollower shows a copy of it whose body parts are the hit colliders.
        Transform rig = GameHost.Child(visual.transform, "Rig").transform;
        Transform armature = GameHost.Child(rig, "Armature").transform;
        // The torso, centred at y = 1 with height 1.4, spans 0.3 to 1.7. The head sphere at 1.65
        // with radius 0.25 spans 1.4 to 1.9, overlapping the top of the torso.
        CapsuleCollider torso = BodyPart(armature, "Body", new Vector3(0f, 1f, 0f)).AddComponent<CapsuleCollider>();
        torso.radius = 0.35f;
        torso.height = 1.4f;
        BodyPart(armature, "Head", new Vector3(0f, 1.65f, 0f)).AddComponent<SphereCollider>().radius = 0.25f;
        // RigFollower is given the Rig object as its source.
        root.AddComponent<RigFollower>().sourceRig = rig.gameObject;

        Pl_ChatHandler chat = root.AddComponent<Pl_ChatHandler>();
        chat.chatObj = Point(t, "ChatBubble", new Vector3(0f, 2.6f, 0f)).gameObject;
        chat.textObj = GameHost.Child<TextMeshPro>(chat.chatObj.transform, "Text");
        // The bubble starts hidden.
        chat.chatObj.SetActive(false);
    }

    private static void BuildHorse(GameObject root)
    {
        Transform t = root.transform;
        root.AddComponent<PhotonView>();
        // The Rigidbody's built-in gravity is off; Horse holds its own gravity value of 20.
        root.AddComponent<Rigidbody>().useGravity = false;
        BoxCollider box = root.AddComponent<BoxCollider>();
        box.center = new Vector3(0f, 1.2f, 0f);
        // The box spans y 0.5 to 1.9 and is 2.6 long and 1.2 wide.
        box.size = new Vector3(1.2f, 1.4f, 2.6f);
        Horse horse = root.AddComponent<Horse>();
        horse.speed = 80f;
        horse.gravity = 20f;
        horse.drag = 0.99f;
        horse.sideDrag = 0.9f;
        horse.sideDragDrift = 0.97f;
        horse.velRot = 0.05f;
        horse.angularDrag = 0.9f;
        horse.upHelp = 0.5f;
        horse.forwardRot = 0.5f;
        // rayLength 2.5 matches the stand curve's last key at 2.5, where the stand factor reaches
        // 0.
        horse.rayLength = 2.5f;
        horse.standForce = 60f;
        horse.standCurve = Line(0f, 1f, 2.5f, 0f);
        // The four rays sit at the corners, 0.5 to each side and 1 fore and aft, all at height
        // 1.7.
        horse.rayTrans = new[]
        {
            Point(t, "Ray_FL", new Vector3(-0.5f, 1.7f, 1f)), Point(t, "Ray_FR", new Vector3(0.5f, 1.7f, 1f)),
            Point(t, "Ray_BL", new Vector3(-0.5f, 1.7f, -1f)), Point(t, "Ray_BR", new Vector3(0.5f, 1.7f, -1f)),
        };
        horse.horseHead = Point(t, "Head", new Vector3(0f, 2.2f, 1.4f));
        // Both seats are at height 2, with the driver 0.8 ahead of the passenger.
        horse.seats.Add(new Horse.Seat { seatPos = Point(t, "DriverSeat", new Vector3(0f, 2f, 0.2f)) });
        horse.seats.Add(new Horse.Seat { seatPos = Point(t, "PassengerSeat", new Vector3(0f, 2f, -0.6f)) });
        horse.driftPart1 = Particles(t, "DriftPart1");
        horse.driftPart2 = Particles(t, "DriftPart2");
        horse.lines = Particles(t, "Lines");
        horse.rings = Particles(t, "Rings");
        horse.burst = Particles(t, "Burst");
        horse.smallBurst = Particles(t, "SmallBurst");
        horse.smallLines = Particles(t, "SmallLines");
        GameObject model = GameHost.Child(t, "Model", typeof(Animator), typeof(TeamColorable));
        // The animation handler uses the Model child's Animator.
        root.AddComponent<HorseAnimationHandler>().anim = model.GetComponent<Animator>();
    }

    /// <summary>
    /// A knight model: a body tinted in the team colour, armour pieces, each renderer turning ghostly on death.
    /// </summary>
    public static KnightVisuals Knight(Transform parent, string name, TeamColorable.TeamColor color)
    {
        GameObject knight = GameHost.Child(parent, name, typeof(KnightVisuals), typeof(TeamColorable));
        MeshRenderer body = GameHost.Child(knight.transform, "Body", typeof(MeshRenderer), typeof(KnightRenderer)).GetComponent<MeshRenderer>();
        // Each knight body gets its own new Standard material.
        body.sharedMaterials = new[] { new Material(Shader.Find("Standard")) };
        // Only material 0 of the body is tinted in the given colour; the armour renderers get no
        // team target.
        knight.GetComponent<TeamColorable>().MaterialTargets = new[]
        {
            new TeamColorable.RendererTargets { TargetTeamColor = color, renderer = body, materialIndex = 0 }
        };
        KnightVisuals visuals = knight.GetComponent<KnightVisuals>();
        // The array is sized by ArmorCount and filled in order from ArmorPiece0.
        visuals.armors = new Renderer[ArmorCount];
        for (int i = 0; i < ArmorCount; i++)
        {
            visuals.armors[i] = GameHost.Child(knight.transform, "ArmorPiece" + i, typeof(MeshRenderer), typeof(KnightRenderer)).GetComponent<MeshRenderer>();
        }
        return visuals;
    }

    /// <summary>
    /// A model held in the hands (Pl_Holding) with its own motion; the gun's carries the ammo counter.
    /// </summary>
    private static GameObject Held(string name, bool ammoCounter, System.Type motion)
    {
        // Every call creates a separate prefab under the given name.
        return EngineLoop.CreatePrefab(name, root =>
        {
            Holdable held = root.AddComponent<Holdable>();
            held.handForward = Vector3.forward;
            held.handUp = Vector3.up;
            GameHost.Child(root.transform, "Model", typeof(MeshRenderer), motion);
            if (ammoCounter)
            {
                Transform counter = GameHost.Child<UI_AmmoCounter>(root.transform, "AmmoCounter").transform;
                GameHost.Child<TextMeshPro>(counter, "Ammo");
                // The reload disc starts hidden.
                GameHost.Child<Shapes.Disc>(counter, "Reload").gameObject.SetActive(false);
            }
        });
    }

    /// <summary>
    /// A bullet: flies, hits and pushes (Projectile), sparks where it hits, gone after a few seconds.
    /// </summary>
    private static GameObject Bullet(GameObject hitEffect)
    {
        return EngineLoop.CreatePrefab("Bullet", go =>
        {
            Projectile projectile = go.AddComponent<Projectile>();
            projectile.gravity = 0.2f;
            projectile.knockback = 10f;
            // The bullet is removed 3 s after spawning.
            go.AddComponent<RemoveAfterSeconds>().seconds = 3f;
            Projectile_HitEffects effects = go.AddComponent<Projectile_HitEffects>();
            // All three lists are the same List instance, so a change through one field is seen
            // through all three.
            effects.spawns_small = effects.spawns = effects.spawns_big = new List<ProjectileSpawn> { new ProjectileSpawn { toSpawn = hitEffect } };
            go.AddComponent<MeshRenderer>();
        });
    }

    /// <summary>
    /// A thrown bomb: follows its precomputed arc and explodes where it first lands.
    /// </summary>
    private static GameObject Bomb(GameObject explosion)
    {
        return EngineLoop.CreatePrefab("Bomb", go =>
        {
            go.AddComponent<PhotonView>();
            go.AddComponent<MeshRenderer>();
            TrejectoryCalculator arc = go.AddComponent<TrejectoryCalculator>();
            // The arc starts with a local velocity of 5 up and 15 forward, with no bounces.
            arc.localVelocity = new Vector3(0f, 5f, 15f);
            arc.bounces = 0;
            TrejectoryFollower follower = go.AddComponent<TrejectoryFollower>();
            follower.loop = false;
            follower.target = arc;
            go.AddComponent<SpawnObject>().objectToSpawn = explosion;
            // Listeners run in the order added, so the explosion is spawned before the bomb
            // destroys itself.
            follower.bounceEvent.AddListener(go.GetComponent<SpawnObject>().Spawn);
            follower.bounceEvent.AddListener(go.AddComponent<DestroyObject>().DestroySelf);
            // This 10 s removal applies whether or not bounceEvent fires.
            go.AddComponent<RemoveAfterSeconds>().seconds = 10f;
        });
    }

    private static GameObject Explosion()
    {
        return EngineLoop.CreatePrefab("Explosion", go =>
        {
            go.AddComponent<Radius>().radius = 6f;
            go.AddComponent<AOE>();
            go.AddComponent<AOE_DMG>().damage = 60f;
            go.AddComponent<AOE_Knockback>().force = 40f;
            go.AddComponent<AOE_Slow>();
            // The radius curve goes from 0.2 at time 0 to 1 at 0.15, with flat ends.
            go.AddComponent<AOE_RadiusCurve>().curve = AnimationCurve.EaseInOut(0f, 0.2f, 0.15f, 1f);
            AddGamefeel feel = go.AddComponent<AddGamefeel>();
            feel.auto = true;
            // The gamefeel is set to auto and carries one tremble lasting 0.4 s.
            feel.effects.Add(new GameFeelEffect { effectType = GameFeelEffect.EffectType.Tremble, trembleDuration = 0.4f });
            go.AddComponent<ParticleSystem>();
            // The explosion is removed 0.5 s after it spawns.
            go.AddComponent<RemoveAfterSeconds>().seconds = 0.5f;
        });
    }

    /// <summary>
    /// The kick's hit area, networked, with no spawner: its own view owns it.
    /// </summary>
    private static GameObject Kick()
    {
        return EngineLoop.CreatePrefab("Kick", go =>
        {
            go.AddComponent<PhotonView>();
            go.AddComponent<SpawnedObject>();
            // The kick reaches 1 unit, deals 10 damage and records its cause as KICK.
            go.AddComponent<Radius>().radius = 1f;
            go.AddComponent<AOE>();
            AOE_DMG dmg = go.AddComponent<AOE_DMG>();
            dmg.damage = 10f;
            dmg.damageType = CauseOfDeathType.KICK;
            AOE_Knockback push = go.AddComponent<AOE_Knockback>();
            push.force = 30f;
            // It pushes with force 30 along the Forward direction.
            push.forceDir = AOE_Knockback.ForceDir.Forward;
            // The kick is removed 0.2 s after it spawns.
            go.AddComponent<RemoveAfterSeconds>().seconds = 0.2f;
        });
    }

    private static GameObject Pickup(string name, Pickup.ItemType type, int weaponID)
    {
        return EngineLoop.CreatePrefab(name, go =>
        {
            go.AddComponent<PhotonView>();
            go.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.6f, 0.6f);
            go.AddComponent<MeshRenderer>();
            Pickup pickup = go.AddComponent<Pickup>();
            pickup.itemType = type;
            // Non-weapon pickups are given weapon ID 0.
            pickup.weaponID = weaponID;
        });
    }

    /// <summary>
    /// A weapon card: stats added to the player's own (bases add, multipliers multiply), and the colour of its
    /// projectiles (black: none).
    /// </summary>
    private static CardUpgrade Card(string name, Color projectileColor, params (string stat, float value)[] stats)
    {
        GameObject card = EngineLoop.CreatePrefab(name, go =>
        {
            go.AddComponent<CardUpgrade>();
            Stats(go.AddComponent<Card_Stats>().stats, stats);
            // Color's != compares approximately, so a colour within a tiny distance of black also
            // gets no Card_ProjectileColor.
            if (projectileColor != Color.black)
            {
                go.AddComponent<Card_ProjectileColor>().color = projectileColor;
            }
        });
        // Returns the CardUpgrade component from the created prefab object.
        return card.GetComponent<CardUpgrade>();
    }

    private static void Stats(PlayerStats stats, params (string stat, float value)[] values)
    {
        // GetField finds only public fields, so an unknown name yields null and the following
        // GetValue throws. The assignment compiles only because PlayerStatsEntry is a reference
        // type, so setting baseValue changes the entry held by stats itself.
        foreach ((string stat, float value) in values)
        {
            ((PlayerStatsEntry)typeof(PlayerStats).GetField(stat).GetValue(stats)).baseValue = value;
        }
    }

    private static GameObject Effect(string name, float seconds)
    {
        return EngineLoop.CreatePrefab(name, go =>
        {
            go.AddComponent<ParticleSystem>();
            go.AddComponent<RemoveAfterSeconds>().seconds = seconds;
        });
    }

    private static GameObject BodyPart(Transform parent, string name, Vector3 pos)
    {
        Transform part = Point(parent, name, pos);
        // The part point follows the rig. The collider lives on a child named name + "Collider",
        // and that child is what is returned.
        part.gameObject.AddComponent<RigFollowerObject>();
        GameObject col = GameHost.Child(part, name + "Collider");
        col.AddComponent<BodyPartCollider>();
        return col;
    }

    private static AnimationCurve Line(float t0, float v0, float t1, float v1)
    {
        // Keyframes built from time and value alone have flat tangents, so this two-key curve
        // eases in and out and gives the mean of both values halfway.
        return new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));
    }

    private static ParticleSystem Particles(Transform parent, string name)
    {
        return GameHost.Child<ParticleSystem>(parent, name);
    }

    private static Transform Point(Transform parent, string name, Vector3 pos)
    {
        Transform p = GameHost.Child(parent, name).transform;
        // The position is local, relative to the parent.
        p.localPosition = pos;
        return p;
    }
}
