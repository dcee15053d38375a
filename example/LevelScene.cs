// The level (build index 1): the lobby, the adventure and attack/defend modes, the world and the HUD.
using Bodega;
using Landfall;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

/// <summary>
/// Builds build index 1 from code: the HUD, the ground and terrain, two towns, the lobby, and the
/// two game modes, with the lobby targeting the adventure mode.
/// </summary>
public static class LevelScene
{
    /// <summary>
    /// Caches the win cutscene asset. It is created on first request and handed out again on later
    /// builds of the scene.
    /// </summary>
    private static GameObject cutscene;

    public static void Build()
    {
        // Hud.Build runs first, so the camera, canvas and services exist before the level's own
        // objects are created.
        Hud.Build();
        // WireSettings loads the Player prefab through Resources, so that prefab must be loadable
        // by this point.
        Prefabs.WireSettings();
        LootDatabase loot = new GameObject("LootDatabase").AddComponent<LootDatabase>();
        // Prefabs.Loot must already be filled by Prefabs.Register, because Array.ConvertAll throws
        // ArgumentNullException on a null array. Order is kept, so entries 3 to 6 remain the
        // weapons.
        loot.loot = System.Array.ConvertAll(Prefabs.Loot, l => new LootDatabase.Loot { lootObject = l });
        new GameObject("InGameNetworkHandler", typeof(InGameNetworkHandler));
        BuildWorld();

        // The adventure mode waits, inactive, until the lobby starts it.
        Transform modes = new GameObject("GameModes").transform;
        GameObject adventureObj = GameHost.Child(modes, "GM_Adventure", typeof(PhotonView));
        // The object is deactivated before GM_Adventure is added. Unity then defers that
        // component's Awake and OnEnable until activation, by which time the fields below are set.
        adventureObj.SetActive(false);
        GM_Adventure adventure = adventureObj.AddComponent<GM_Adventure>();
        adventure.spawnPos = new Transform[4];
        for (int i = 0; i < adventure.spawnPos.Length; i++)
        {
            adventure.spawnPos[i] = GameHost.Child<SpawnPoint>(adventureObj.transform, "SpawnPoint" + i).transform;
            // x = -300 + i * 200 gives -300, -100, 100 and 300, all at z = -300. That is 600 units
            // along z from the win position at z = 300.
            adventure.spawnPos[i].position = new Vector3(-300f + i * 200f, 0f, -300f);
        }
        // dayLength is 60. In the curve below, the first 0.6 (36 s) carries the value from 0 to
        // 0.89, the next 0.1 (6 s) from 0.89 to 0.91, and the last 0.3 (18 s) from 0.91 to 1.
        adventure.dayLength = 60f;
        // Day, then a night of six seconds around 0.9 (TimeOfDay.IsNight), then on to midnight.
        adventure.dayTimeCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.6f, 0.89f), new Keyframe(0.7f, 0.91f), new Keyframe(1f, 1f));
        adventure.winPos = GameHost.Child(adventureObj.transform, "WinPos").transform;
        adventure.winPos.position = new Vector3(0f, 0f, 300f);
        // Cutscene returns the same cached asset every time the scene is built.
        GameHost.Set(adventure, "m_WinRoseCutScene", Cutscene());
        new GameObject("GraveStoneLocation", typeof(GraveStoneLocation)).transform.position = new Vector3(10f, 0f, 300f);

        GameObject rose = new GameObject("Rose", typeof(SphereCollider), typeof(Rose));
        // The rose sits one unit above the win position, and its SphereCollider is left at default
        // size.
        rose.transform.position = new Vector3(0f, 1f, 300f);
        adventure.roseObject = rose;

        Town("Farm", new Vector3(0f, 0f, 0f));
        // Farm is at the origin and Mill at (600, 0, 200), well apart so their inside boxes do not
        // overlap.
        Town("Mill", new Vector3(600f, 0f, 200f));

        GameObject lobby = new GameObject("GM_Lobby", typeof(PhotonView));
        GM_Lobby gmLobby = lobby.AddComponent<GM_Lobby>();
        // The lobby is given only the inactive adventure object as its target; the attack/defend
        // object is not handed to it.
        gmLobby.targetGameMode = adventureObj;
        gmLobby.startPos = GameHost.Child(lobby.transform, "StartPos").transform;

        // The attack/defend mode is the level's other mode, off unless switched on.
        GameObject attackObj = GameHost.Child(modes, "GM_AttackDefend", typeof(PhotonView));
        // Same order as the adventure mode: deactivated first, then the mode component is added
        // and its spawns are filled.
        attackObj.SetActive(false);
        GM_AttackDefend attack = attackObj.AddComponent<GM_AttackDefend>();
        for (int i = 0; i < 2; i++)
        {
            Transform defend = GameHost.Child(attackObj.transform, "DefendSpawn" + i).transform;
            // i = 0 and 1 give defend spawns at x = -200 and 200, z = 200. Each AttackSpawn sits
            // 100 back along its defend spawn's local z, so at z = 100 while unrotated.
            defend.position = new Vector3(-200f + i * 400f, 0f, 200f);
            GameHost.Child(defend, "AttackSpawn").transform.localPosition = new Vector3(0f, 0f, -100f);
            attack.attackDefendSpawns.Add(defend);
        }
    }

    private static void BuildWorld()
    {
        // Flat ground under the whole play area, and streamed terrain tiles following the camera.
        GameObject ground = new GameObject("Ground", typeof(BoxCollider));
        // The flat ground and the terrain tiles are put on two different layers.
        ground.layer = 8;
        // A 6000 by 6000 box centred on the origin covers -3000 to 3000 on x and z. Being 1 thick
        // and lowered by 0.5, its top face is at y = 0.
        ground.GetComponent<BoxCollider>().size = new Vector3(6000f, 1f, 6000f);
        ground.transform.position = new Vector3(0f, -0.5f, 0f);

        GameObject world = new GameObject("WorldGenerator", typeof(WorldGenerator), typeof(WorldGenerator_PositionChecker));
        WorldGenerator generator = world.GetComponent<WorldGenerator>();
        // Nine tiles are added to terrainData and terrainObjects in the same order, so index i in
        // one list matches index i in the other.
        for (int i = 0; i < 9; i++)
        {
            TerrainData data = new TerrainData();
            // 33 is 32 + 1, the 2^n + 1 form Unity uses for heightmap resolutions.
            data.heightmapResolution = 33;
            // Width and length come from chunkSize as it stands on the freshly added generator
            // component; the height range is 60.
            data.size = new Vector3(generator.chunkSize, 60f, generator.chunkSize);
            GameObject tile = GameHost.Child(world.transform, "Terrain" + i, typeof(Terrain), typeof(TerrainCollider), typeof(TerrainGenerator));
            tile.layer = 9;
            tile.GetComponent<Terrain>().terrainData = data;
            // The terrain and its collider share one TerrainData, so the collider follows the
            // drawn heights.
            tile.GetComponent<TerrainCollider>().terrainData = data;
            tile.GetComponent<TerrainGenerator>().heightScale = 0.05f;
            generator.terrainData.Add(data);
            generator.terrainObjects.Add(tile);
        }
        PropGroup props = new GameObject("Props", typeof(PropGroup)).GetComponent<PropGroup>();
        for (int i = 0; i < 12; i++)
        {
            // Twelve trees stand 20 apart along x = 0 to 220, at z = 50.
            GameHost.Child(props.transform, "Tree" + i, typeof(MeshRenderer)).transform.position = new Vector3(i * 20f, 0f, 50f);
        }

        // Sky, sun and fog follow the time of day.
        GameObject sky = new GameObject("DayAndNight", typeof(Light), typeof(PostProcessVolume), typeof(TimeOfDayPost), typeof(DayAndNight));
        // The volume on the sky object gets a profile holding only the outline effect.
        PostProcessProfile profile = ScriptableObject.CreateInstance<PostProcessProfile>();
        profile.AddSettings<PostProcessOutline>();
        PostProcessVolume vol = sky.GetComponent<PostProcessVolume>();
        vol.sharedProfile = profile;
        sky.GetComponent<TimeOfDayPost>().volCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
        DayAndNight cycle = sky.GetComponent<DayAndNight>();
        cycle.mat = new Material(Shader.Find("Sky"));
        cycle.sun = sky.GetComponent<Light>();
        cycle.vol = vol;
        // Each Fade gradient holds the day colour until 0.7 and reaches the night colour at 0.9.
        cycle.topSkyColor = Fade(new Color(0.4f, 0.6f, 1f), new Color(0.02f, 0.02f, 0.1f));
        cycle.botSkyColor = Fade(new Color(0.9f, 0.9f, 1f), new Color(0.05f, 0.05f, 0.15f));
        cycle.sunColor = Fade(Color.white, new Color(0.2f, 0.2f, 0.4f));
        cycle.fog = Fade(new Color(0.8f, 0.85f, 0.9f), new Color(0.05f, 0.05f, 0.1f));
        cycle.outlineFarColor = Fade(Color.grey, Color.black);

        // The cold of the night on the local player, and its post effect.
        new GameObject("Cold", typeof(PostProcessVolume), typeof(ColdHandler));
    }

    /// <summary>
    /// A town: its trigger marks who is inside, a wider one heralds the approach.
    /// </summary>
    private static void Town(string name, Vector3 pos)
    {
        // The root's own BoxCollider is the inside trigger. Farm is added to every town, and its
        // townName is the object's name.
        GameObject town = new GameObject(name, typeof(BoxCollider));
        town.transform.position = pos;
        BoxCollider inside = town.GetComponent<BoxCollider>();
        inside.isTrigger = true;
        // Centred on pos, a 60 by 20 by 60 box reaches 30 either side on x and z and 10 above and
        // below pos.
        inside.size = new Vector3(60f, 20f, 60f);
        town.AddComponent<Farm>().townName = name;
        GameHost.Child<TextMeshPro>(town.transform, "Sign");
        TownObject lights = GameHost.Child<TownObject>(town.transform, "Lights");
        GameObject lamp = GameHost.Child(lights.transform, "Light", typeof(Light));
        // Each lambda captures that town's lamp, so its night events toggle only its own light.
        lights.nightOn.AddListener(() => lamp.SetActive(true));
        lights.nightOff.AddListener(() => lamp.SetActive(false));
        GameObject approach = GameHost.Child(town.transform, "ApproachTownTrigger", typeof(SphereCollider), typeof(ApproachTownTrigger));
        approach.GetComponent<SphereCollider>().isTrigger = true;
        // A radius of 120 reaches well past the 30-unit half-width of the inside box, so the
        // approach sphere is crossed before the inside box.
        approach.GetComponent<SphereCollider>().radius = 120f;
    }

    /// <summary>
    /// The win cutscene, an asset the adventure mode instantiates at its win position.
    /// </summary>
    private static GameObject Cutscene()
    {
        // Unity's == treats a destroyed object as null, so a cutscene destroyed since the last
        // call is built again.
        if (cutscene == null)
        {
            // The builder adds an Animator, the ending script with its two head transforms, and a
            // team-colourable Knights child.
            cutscene = EngineLoop.CreatePrefab("WinRoseCutscene", root =>
            {
                root.AddComponent<Animator>();
                EndingCutscene ending = root.AddComponent<EndingCutscene>();
                ending.activeHead = GameHost.Child(root.transform, "ActiveHead").transform;
                ending.otherHead = GameHost.Child(root.transform, "OtherHead").transform;
                GameHost.Child<TeamColorable>(root.transform, "Knights");
            });
        }
        return cutscene;
    }

    private static Gradient Fade(Color day, Color night)
    {
        // The day colour is keyed at 0 and 0.7 and the night colour at 0.9. Past 0.9 it stays
        // night up to 1, and alpha is 1 throughout.
        Gradient g = new Gradient();
        g.SetKeys(new[] { new GradientColorKey(day, 0f), new GradientColorKey(day, 0.7f), new GradientColorKey(night, 0.9f) },
            new[] { new GradientAlphaKey(1f, 0f) });
        return g;
    }
}
