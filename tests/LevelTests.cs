// Jobs 8-10, 16-19, 21 and 22 in the level: lobby, adventure, attack/defend, chat, network sync, HUD, escape menu,
// world streaming and small effects, plus the rules they rest on.
using System.IO;
using System.Linq;
using ExitGames.Client.Photon;
using Landfall;
using Landfall.Network;
using Landfall.UI.EscapeMenu;
using Photon.Pun;
using Photon.Realtime;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI.ProceduralImage;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Connected, in a new room for maxPlayers, with the level loaded.
    /// </summary>
    private static void InLevel(int maxPlayers = 2, string groupID = null)
    {
        Harness.Fresh();
        PhotonNetwork.ConnectUsingSettings();
        // Each Run after a network call lets that call complete before the next step depends on
        // it.
        EngineLoop.Run(0.1f);
        if (groupID != null)
        {
            // A null groupID leaves the group property unset. The adventure test gives the two
            // players different groups so that each starts as a solo party.
            PhotonNetwork.LocalPlayer.SetCustomProperties(new Hashtable { [KnightFallKeys.HASH_GROUP_ID_KEY] = groupID });
        }
        // maxPlayers decides when the lobby counts the room as full. With 2, one remote player
        // fills it, and until then the lobby shows the 1 still missing.
        PhotonNetwork.CreateRoom("room", new RoomOptions { MaxPlayers = maxPlayers });
        EngineLoop.Run(0.1f);
        Harness.Load("Level");
    }

    /// <summary>
    /// A remote player in the room with its avatar at pos.
    /// </summary>
    private static global::Player Remote(string name, Vector3 pos, string groupID = null)
    {
        Photon.Realtime.Player friend = PhotonHost.AddRemotePlayer(name);
        if (groupID != null)
        {
            friend.SetCustomProperties(new Hashtable { [KnightFallKeys.HASH_GROUP_ID_KEY] = groupID });
        }
        // Joining may fill the room and start the game; every client spawns its own knight then.
        EngineLoop.Run(0.5f);
        // The avatar is created on the friend's behalf, owned by that player's actor, at pos.
        return PhotonHost.InstantiateFor(friend, "Player", pos, Quaternion.identity).GetComponent<global::Player>();
    }

    private static void Press(KeyCode key)
    {
        // Down and up fall in separate ticks, so the game sees the key held for one frame and
        // released in the next. In a single tick both would land together.
        EngineLoop.KeyDown(key);
        EngineLoop.Tick(1f / 60f);
        EngineLoop.KeyUp(key);
        EngineLoop.Tick(1f / 60f);
    }

    private static string Text(string name)
    {
        // FindActive gives null for an object that is not active, so this throws instead of
        // returning the text of a hidden object.
        return GameHost.FindActive(name).GetComponentInChildren<TextMeshProUGUI>().text;
    }

    [Fact]
    public void LobbyWaitsForTheRoomToFillThenSpawnsEveryoneOnTheGroundAndCommences()
    {
        InLevel();
        Assert.Equal("WAITING FOR 1 PLAYERS...", Text("Waiting"));
        // Unity's object-to-bool check is false while no local knight has been spawned.
        Assert.False(global::Player.localplayer);

        Remote("Friend", new Vector3(1000f, 0f, 0f));
        EngineLoop.Run(1f);

        Assert.NotNull(global::Player.localplayer);
        Assert.True(GM_Adventure.instance.gameHasStarted);
        Assert.False(GM_Lobby.instance.gameObject.activeSelf);
        // Once the game has started, the room is closed to new joiners.
        Assert.False(PhotonNetwork.CurrentRoom.IsOpen);
        Assert.Null(GameHost.FindActive("Waiting"));
        Vector3 pos = global::Player.localplayer.transform.position;
        // The local knight must stand on the ground near the first spawn point: between -0.5 and 5
        // high, and within 1 unit of it on the horizontal plane.
        Assert.InRange(pos.y, -0.5f, 5f);
        Assert.InRange(Vector3.Distance(new Vector3(pos.x, 0f, pos.z), GM_Adventure.instance.spawnPos[0].position), 0f, 1f);
        Assert.Equal(0, EngineLoop.ErrorCount);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void LobbyStartsShortOfPlayersAfterTwoMinutesOrOnTheDebugKeys(bool keys)
    {
        InLevel(4);
        // Alone in a four-seat room, the lobby never fills. Without keys, 115 s pass with no
        // adventure, then 8 s more reach 123 s, past the two-minute limit. With keys, only 1 s
        // passes before the combination is pressed.
        EngineLoop.Run(keys ? 1f : 115f, 0.5f);
        Assert.False(GM_Adventure.instance);
        if (keys)
        {
            EngineLoop.KeyDown(KeyCode.LeftControl);
            EngineLoop.KeyDown(KeyCode.LeftShift);
            Press(KeyCode.I);
        }
        EngineLoop.Run(keys ? 1f : 8f, keys ? 1f / 60f : 0.5f);
        Assert.True(GM_Adventure.instance.gameHasStarted);
        Assert.Equal(0, EngineLoop.ErrorCount);
    }

    [Fact]
    public void AdventurePairsSoloPlayersSpawnsHorsesPlacesKnightsInTeamLooksAndRunsTheDayToAColdNightAndTheRoseWins()
    {
        InLevel(2, "11");
        global::Player friend = Remote("Friend", new Vector3(1000f, 0f, 0f), "22");
        EngineLoop.Run(1.5f);
        global::Player me = global::Player.localplayer;

        // Two solo parties become one team of two, placed at one spawn point in the team's colours.
        Assert.Single(PlayerHandler.instance.CurrentTeams);
        // Groups 11 and 22 differ, so the two players start as separate solo parties; the checks
        // show they were joined into one team.
        Assert.Equal(me.TeamID, friend.TeamID);
        Assert.Equal(me.data.ColourPrimary, friend.data.ColourPrimary);
        Assert.Equal(4, Object.FindObjectsOfType<Horse>().Length);
        Assert.InRange(Vector3.Distance(friend.transform.position, me.transform.position), 0f, 2f);
        // The knight wears the team's colour, tinted, and its own armour.
        Color.RGBToHSV(ColorDatabase.Instance.colors[me.data.ColourPrimary], out float h, out float s, out float v);
        KnightVisuals knight = me.GetComponentInChildren<KnightVisuals>();
        // Traced: a team colour with saturation 1 and value 1 gives the body saturation 0.65 and
        // value 0.85, with the hue unchanged.
        Assert.Equal(Color.HSVToRGB(h, s * 0.65f, v * 0.85f), knight.transform.Find("Body").GetComponent<Renderer>().sharedMaterials[0].GetColor("_Color1"));
        // The armour list is mapped to enabled flags, and only the entry at the player's
        // armorIndex may be on.
        Assert.Equal(knight.armors.Select((a, i) => i == me.data.armorIndex), knight.armors.Select(a => a.enabled));

        GM_Adventure.instance.dayTime = 0.66f;
        EngineLoop.Run(0.5f);
        Assert.Equal(GM_Adventure.DaySegment.Night, GM_Adventure.instance.daySegment);
        Assert.Equal("NIGHT FALLS", GameHost.FindActive("Header").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("Night", Text("NotificationHandler"));
        // Out of town the cold of the night hurts: 1.8 s in it deal one blow of 5, however many knights are in the room.
        float hp = me.data.currentHealthPercentage;
        // The 0.5 s run after setting dayTime plus these 1.3 s make the 1.8 s of cold, so exactly
        // one blow of 5 has landed.
        EngineLoop.Run(1.3f);
        Assert.Equal(hp - 5f, me.data.currentHealthPercentage);

        GM_Adventure.instance.Win(me.TeamID);
        EngineLoop.Run(0.2f);
        Assert.NotNull(Object.FindObjectOfType<EndingCutscene>());
        Assert.False(MainCanvas.instance.canvas.enabled);
        Assert.False(GM_Adventure.instance.roseObject.activeSelf);
        // Sixteen seconds in 0.1 s steps cover the ending, after which the start menu is the
        // active scene.
        EngineLoop.Run(16f, 0.1f);
        Assert.Equal("StartMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AttackDefendBalancesTeamsPlacesPlayersAndRespawnsThemAfterGameOver()
    {
        InLevel(4);
        // The mode object is inactive in the level, and GameObject.Find skips inactive objects, so
        // it is reached through the GameModes parent.
        GameObject modeObj = GameObject.Find("GameModes").transform.Find("GM_AttackDefend").gameObject;
        modeObj.SetActive(true);
        EngineLoop.Run(0.1f);
        GM_AttackDefend mode = GM_AttackDefend.instance;

        PlayerHandler.instance.SpawnPlayer(Vector3.zero);
        global::Player friend = Remote("Friend", new Vector3(50f, 0f, 0f));
        EngineLoop.Run(0.2f);
        global::Player me = global::Player.localplayer;
        // The knight spawned first becomes the defender, and the friend who joins next goes to the
        // attackers.
        Assert.Equal(new[] { me }, mode.defenders);
        Assert.Equal(new[] { friend }, mode.attackers);
        Assert.InRange(Vector3.Distance(me.transform.position, mode.attackDefendSpawns[0].position), 0f, 6f);

        PhotonView view = modeObj.GetComponent<PhotonView>();
        view.RPC("RPCA_StartGame", RpcTarget.All);
        EngineLoop.Run(0.1f);
        Assert.Equal("Let the battle commence!", Text("NotificationHandler"));

        // The arguments true and 1 end the game with an attackers' win, as the notification shows.
        view.RPC("RPCA_GameOver", RpcTarget.All, true, 1);
        EngineLoop.Run(0.1f);
        Assert.Equal("Attackers win", Text("NotificationHandler"));
        EngineLoop.Run(1.2f);
        // After the 1.2 s wait both are respawned: the local player near spawn 1 and the friend
        // near that spawn's first child.
        Assert.InRange(Vector3.Distance(me.transform.position, mode.attackDefendSpawns[1].position), 0f, 6f);
        Assert.InRange(Vector3.Distance(friend.transform.position, mode.attackDefendSpawns[1].GetChild(0).position), 0f, 6f);
        Assert.Equal(0, EngineLoop.ErrorCount);
    }

    [Fact]
    public void AttackDefendPlacesANonMasterAtItsTeamsSpawnOnceTheMasterNamesTheTeam()
    {
        Harness.Fresh();
        PhotonNetwork.ConnectUsingSettings();
        EngineLoop.Run(0.1f);
        // Joining a room that another player, "Host", made keeps the local client from being
        // master, so its team comes only from the call below.
        PhotonHost.AddRoom("room", 4, true, true, "Host");
        PhotonNetwork.JoinRoom("room");
        EngineLoop.Run(0.1f);
        Harness.Load("Level");
        GameObject modeObj = GameObject.Find("GameModes").transform.Find("GM_AttackDefend").gameObject;
        modeObj.SetActive(true);
        EngineLoop.Run(0.1f);
        GM_AttackDefend mode = GM_AttackDefend.instance;

        PlayerHandler.instance.SpawnPlayer(Vector3.zero);
        EngineLoop.Run(0.2f);
        global::Player me = global::Player.localplayer;
        // The master's buffered team call, as it arrives here.
        modeObj.GetComponent<PhotonView>().RPC("RPCA_AddPlayerToTeam", RpcTarget.All, me.refs.view.ViewID, true);
        EngineLoop.Run(0.2f);
        // Team true places the player within 6 units of the first child of spawn 0.
        Assert.InRange(Vector3.Distance(me.transform.position, mode.attackDefendSpawns[0].GetChild(0).position), 0f, 6f);
    }

    private static global::Player Alone()
    {
        // Four seats keep the lobby from starting a game, and (300, 0, -300) puts the knight away
        // from the town at the origin.
        InLevel(4);
        PlayerHandler.instance.SpawnPlayer(new Vector3(300f, 0f, -300f));
        EngineLoop.Run(0.2f);
        return global::Player.localplayer;
    }

    [Theory]
    [InlineData("hello there", "hello there")]
    [InlineData("you tard", "I say mean things online. Sorry about that")]
    [InlineData("a tardy start", "a tardy start")]
    public void ChatTypedAfterReturnIsSentOnReturnFilteredAndShownAsABubbleThatFades(string typed, string shown)
    {
        global::Player me = Alone();
        // Return opens the chat field, and the two ticks after typing let the field show the text.
        Press(KeyCode.Return);
        EngineLoop.TypeText(typed);
        EngineLoop.Tick(1f / 60f);
        EngineLoop.Tick(1f / 60f);
        Assert.Equal(typed, Text("UI_Chat"));

        Press(KeyCode.Return);
        Pl_ChatHandler chat = me.GetComponent<Pl_ChatHandler>();
        // The RPC carries the text as typed; only the shown bubble is filtered. "you tard" is
        // replaced whole, while "a tardy start" passes because "tardy" merely begins with the
        // filtered word.
        Assert.Contains(PhotonHost.SentRpcs, r => r.Method == "RPCA_Chat" && (string)r.Args[0] == typed);
        Assert.Equal(shown, chat.textObj.text);
        // Sending closes the input panel, which is the first child of UI_Chat.
        Assert.False(GameHost.FindActive("UI_Chat").transform.GetChild(0).gameObject.activeSelf);
        EngineLoop.Run(1f);
        Assert.True(chat.chatObj.activeSelf);
        // The bubble is still up after 1 s and gone by 10 s in all, checked in 0.05 s steps.
        EngineLoop.Run(9f, 0.05f);
        Assert.False(chat.chatObj.activeSelf);
    }

    [Fact]
    public void OwnMovementIsSentAsEventOneAndARemoteCopyFollowsItsPackets()
    {
        global::Player me = Alone();
        global::Player friend = Remote("Friend", new Vector3(20f, 0f, 0f));
        EngineLoop.Run(1f);

        // Event code 1 carries the local player's movement, and the latest such event must go to
        // the friend's actor.
        SentEvent sent = PhotonHost.SentEvents.Last(e => e.Code == 1);
        Assert.Contains(friend.GetComponent<PhotonView>().OwnerActorNr, sent.TargetActors);
        byte[] packet = (byte[])sent.Content;
        using (BinaryReader r = new BinaryReader(new MemoryStream(packet)))
        {
            // Packet layout: the sender's view ID as a 32-bit int, then position x, y and z as
            // floats. Here x is compared to two decimals.
            Assert.Equal(me.GetComponent<PhotonView>().ViewID, r.ReadInt32());
            Assert.Equal(me.transform.position.x, r.ReadSingle(), 2);
        }

        // The same layout, as the friend's client sends it: its view, a new position.
        using (BinaryWriter w = new BinaryWriter(new MemoryStream(packet)))
        {
            // A MemoryStream over the array writes into it in place, so the same packet now holds
            // the friend's view ID and position (30, 2, -7), with any later bytes unchanged.
            w.Write(friend.GetComponent<PhotonView>().ViewID);
            w.Write(30f);
            w.Write(2f);
            w.Write(-7f);
        }
        PhotonHost.ReceiveEvent(1, packet, friend.GetComponent<PhotonView>().OwnerActorNr);
        EngineLoop.Tick(1f / 60f);
        Assert.Equal(30f, friend.transform.position.x, 1);
        Assert.Equal(-7f, friend.transform.position.z, 1);
        // Only the locally owned knight reads input; the remote copy is moved by packets.
        Assert.False(friend.GetComponent<Pl_Input>().doInput);
        Assert.True(me.GetComponent<Pl_Input>().doInput);
        Assert.Equal(0, EngineLoop.ErrorCount);
    }

    [Theory]
    [InlineData(50f, LandfallRPC.RPCRange.Close)]
    [InlineData(300f, LandfallRPC.RPCRange.Mid)]
    [InlineData(500f, LandfallRPC.RPCRange.Far)]
    [InlineData(1000f, LandfallRPC.RPCRange.All)]
    public void RemotePlayersAreBucketedForRangedRpcsByDistance(float distance, LandfallRPC.RPCRange expected)
    {
        global::Player me = Alone();
        global::Player friend = Remote("Friend", me.transform.position + Vector3.right * distance);
        // The friend is made kinematic so that physics does not move it away from the chosen
        // distance.
        friend.GetComponent<Rigidbody>().isKinematic = true;
        EngineLoop.Run(0.2f);
        Photon.Realtime.Player owner = friend.GetComponent<PhotonView>().Owner;
        foreach (LandfallRPC.RPCRange range in new[] { LandfallRPC.RPCRange.Close, LandfallRPC.RPCRange.Mid, LandfallRPC.RPCRange.Far, LandfallRPC.RPCRange.All })
        {
            // The ranges nest, so a player in one range is in every wider one. Traced for 300:
            // Close is false while Mid, Far and All are true, since the check relies on the enum
            // order Close < Mid < Far < All.
            Assert.Equal(range >= expected, PlayerMovementSyncer.Instance.GetPlayersInRPCRange(range).Contains(owner));
        }
        // A player who has left is in no bucket.
        Object.Destroy(friend.gameObject);
        EngineLoop.Run(0.1f);
        Assert.DoesNotContain(owner, PlayerMovementSyncer.Instance.GetPlayersInRPCRange(LandfallRPC.RPCRange.All));
    }

    [Fact]
    public void HudShowsHealthTownHeadersAndNotifications()
    {
        global::Player me = Alone();
        // Spawned far from the origin, the held items' sway stays at the hands.
        Assert.InRange(GameObject.Find("Sway").transform.localPosition.magnitude, 0f, 0.5f);
        me.GetComponent<Damagable>().RPCA_TakeDamage(60f, Vector3.zero, me.transform.position, -1, (int)CauseOfDeathType.BULLET);
        EngineLoop.Run(1.5f);
        // After 60 damage and 1.5 s, the bar shows a fill of 0.4, compared to one decimal.
        Assert.Equal(0.4f, GameHost.FindActive("Fill").GetComponent<ProceduralImage>().fillAmount, 1);

        // Walking up to the town heralds it, walking in names it.
        Assert.Equal("", GameHost.FindActive("Header").GetComponent<TextMeshProUGUI>().text);
        // At 100 units from the town the knight is close enough for the town to be heralded; at
        // the origin the knight is inside it.
        me.transform.position = new Vector3(0f, 1f, 100f);
        EngineLoop.Run(0.2f);
        Assert.Equal("TOWN NEARBY", GameHost.FindActive("Header").GetComponent<TextMeshProUGUI>().text);
        me.transform.position = new Vector3(0f, 1f, 0f);
        EngineLoop.Run(0.2f);
        Assert.Equal("FARM", GameHost.FindActive("Header").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("THE TOWN LAYS QUIET", GameHost.FindActive("Subtitle").GetComponent<TextMeshProUGUI>().text);

        // A notification lasting 1 s is on after 0.1 s and off by 1.3 s.
        NotificationHandler.instance.PlayNotification("Hello", 1f);
        EngineLoop.Run(0.1f);
        Assert.True(GameHost.FindActive("NotificationHandler").GetComponentInChildren<TextMeshProUGUI>().enabled);
        EngineLoop.Run(1.2f);
        Assert.False(GameHost.FindActive("NotificationHandler").GetComponentInChildren<TextMeshProUGUI>().enabled);
        Assert.Equal(0, EngineLoop.ErrorCount);
    }

    [Fact]
    public void EscapeOpensTheMenuGoesBackClosesAndBackToMenuLeavesTheGame()
    {
        Alone();
        Press(KeyCode.Escape);
        Assert.True(EscapeMenu.Open());
        Assert.NotNull(GameHost.FindActive("EscapeMenuMainPage"));
        EngineLoop.Run(0.5f);
        Assert.True(GameHost.FindActive("EscapeMenu").GetComponent<CanvasGroup>().alpha > 0.9f);

        // Opening settings leaves the main page. Escape then returns to that page instead of
        // closing, and a second Escape closes the menu.
        Assert.True(PointerHost.Click(GameHost.FindActive("SettingsButton")));
        Assert.Null(GameHost.FindActive("EscapeMenuMainPage"));
        Press(KeyCode.Escape);
        Assert.True(EscapeMenu.Open());
        Assert.NotNull(GameHost.FindActive("EscapeMenuMainPage"));
        Press(KeyCode.Escape);
        Assert.False(EscapeMenu.Open());

        Press(KeyCode.Escape);
        Assert.True(PointerHost.Click(GameHost.FindActive("ResumeButton")));
        Assert.False(EscapeMenu.Open());

        Press(KeyCode.Escape);
        // Back to menu leaves the room and loads StartMenu. The level is then entered again so the
        // Quit button can be checked.
        Assert.True(PointerHost.Click(GameHost.FindActive("BackToMenuButton")));
        EngineLoop.Run(0.2f);
        Assert.False(PhotonNetwork.InRoom);
        Assert.Equal("StartMenu", SceneManager.GetActiveScene().name);

        Alone();
        Press(KeyCode.Escape);
        Assert.True(PointerHost.Click(GameHost.FindActive("QuitButton")));
        Assert.True(EngineLoop.QuitRequested);
    }

    [Fact]
    public void TerrainTilesFollowTheCameraInAThreeByThreeGrid()
    {
        InLevel();
        Terrain[] tiles = Object.FindObjectsOfType<Terrain>();
        // Nine tiles, 200 units apart, form a 3×3 grid around the camera's tile.
        Assert.Equal(9, tiles.Length);
        Assert.Equal(new[] { -200f, 0f, 200f }, tiles.Select(t => t.transform.position.x).Distinct().OrderBy(x => x));

        // Traced: x 1100 puts the camera in the tile at 1000 and z 100 in the tile at 0, so the
        // grid moves to x 800–1200 and stays at z -200–200.
        GameObject.Find("MainCamera").transform.position = new Vector3(1100f, 0f, 100f);
        EngineLoop.Run(0.1f);
        Assert.Equal(new[] { 800f, 1000f, 1200f }, tiles.Select(t => t.transform.position.x).Distinct().OrderBy(x => x));
        Assert.Equal(new[] { -200f, 0f, 200f }, tiles.Select(t => t.transform.position.z).Distinct().OrderBy(z => z));
        Terrain tile = tiles.First(t => t.transform.position.x == 1000f && t.transform.position.z == 0f);
        // Sampling the moved tile inside its area gives ground above zero, so its heights moved
        // with it.
        Assert.True(tile.SampleHeight(new Vector3(1100f, 0f, 100f)) > 0f);
        Assert.Equal(0, EngineLoop.ErrorCount);
    }

    [Fact]
    public void SkySunAndPostFollowTheTimeOfDay()
    {
        InLevel();
        GameObject sky = GameObject.Find("DayAndNight");
        // A time of day of 0.5 gives white light and half the post-processing weight; 1 gives the
        // tint (0.2, 0.2, 0.4) and full weight.
        TimeOfDay.timeOfDay = 0.5f;
        EngineLoop.Run(0.1f);
        Assert.Equal(Color.white, sky.GetComponent<Light>().color);
        Assert.Equal(0.5f, sky.GetComponent<PostProcessVolume>().weight, 2);
        TimeOfDay.timeOfDay = 1f;
        EngineLoop.Run(0.1f);
        Assert.Equal(new Color(0.2f, 0.2f, 0.4f), sky.GetComponent<Light>().color);
        Assert.Equal(1f, sky.GetComponent<PostProcessVolume>().weight, 2);
        Assert.Equal(0, EngineLoop.ErrorCount);
    }
}
