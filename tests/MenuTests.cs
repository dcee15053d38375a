// Jobs 2-6 through the "StartMenu" scene: settings menu, login and pages, party lobby and looks, invites, matchmaking.
using System.IO;
using System.Linq;
using Landfall;
using Landfall.Network;
using Landfall.Settings;
using Landfall.UI.MainMenu;
using Landfall.UI.SettingsUI;
using Photon.Pun;
using PlayFab;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Every test builds its scene through Menu, which calls Harness.Fresh first. The tests then drive
/// the menu through Click and read the results back from PlayFabHost, SteamHost, PhotonNetwork,
/// PlayerPrefs and EngineLoop.ErrorCount.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// The Steam id of the friend in the lobby and invite tests. The invite test also adds FriendId
    /// + 1 as a second friend, so the two friends get distinct ids.
    /// </summary>
    private const ulong FriendId = 76561190000000002UL;

    /// <summary>
    /// A fresh start into the main menu, logged in, in a lobby of one and connected; the startup notice
    /// read unless noticeRead is false (then as the prefs folder holds it).
    /// </summary>
    private static MainMenuPageHandler Menu(bool noticeRead = true, string backendBuild = null)
    {
        Harness.Fresh();
        // Resetting the host before setting CurrentBuild clears what an earlier start recorded, so
        // Sent sees only events from this start. The default null for backendBuild is passed
        // through to CurrentBuild as it is.
        PlayFabHost.Reset();
        PlayFabHost.CurrentBuild = backendBuild;
        // When noticeRead is false the flag is not written. This lets the first-start test see the
        // notice page on an empty folder and lets its third start rely on what Continue stored.
        if (noticeRead)
        {
            PlayerPrefs.SetInt("HasReadStartupNotice", 1);
        }
        // Looks and region are reset before the scene loads, so the looks test starts from colour
        // 0 and armour 0 and the region test starts from region value 0.
        PlayerPrefs.SetInt("SelectedColor", 0);
        PlayerPrefs.SetInt("selectedArmorIndex", 0);
        SettingsHandler.Q<RegionSetting>("setting_region").SetValue(0);
        // One second of engine time after loading gives login and connection time to finish before
        // the page handler is looked up.
        Harness.Load("StartMenu", 1f);
        return Object.FindObjectOfType<MainMenuPageHandler>();
    }

    private static void Click(string name)
    {
        // The message names the object, so a click that is not taken fails with the button's name.
        // The tenth of a second afterwards lets the click handler and any page change run.
        Assert.True(PointerHost.Click(GameHost.FindActive(name)), "click " + name);
        EngineLoop.Run(0.1f);
    }

    /// <summary>
    /// Whether the game wrote that player event (named after the player, then the event).
    /// </summary>
    private static bool Sent(string eventName)
    {
        // Only the underscore and the event name are matched, so "entered_main_menu" counts for
        // any event name ending in "_entered_main_menu", whatever the player part is.
        return PlayFabHost.Events.Any(e => e.EventName.EndsWith("_" + eventName));
    }

    private static SettingsCellUI Cell(string setting)
    {
        // First throws when no cell carries that serialized name, so a misspelt setting fails the
        // test instead of passing quietly.
        return Object.FindObjectsOfType<SettingsCellUI>().First(c => c.GetSetting().GetSerializedName() == setting);
    }

    [Fact]
    public void Job2_SettingsMenuListsEverySettingAppliesSavesAndReadsBack()
    {
        MainMenuPageHandler pages = Menu();
        // A player who saved a resolution before (an unsaved 0x0 logs an error when the list opens).
        SettingsHandler.Q<ResolutionSetting>("setting_video_resolution").value = new Unity.Mathematics.int2(1920, 1080);
        Click("SettingsButton");
        Assert.IsType<SettingsMenu>(pages.currentPage);
        // Opening the settings page must build exactly one cell per entry in
        // SettingsHandler.AllSettings, no more and no fewer.
        Assert.Equal(SettingsHandler.AllSettings.Length, Object.FindObjectsOfType<SettingsCellUI>().Length);

        TMP_InputField volume = Cell("setting_audio_master").GetComponentInChildren<TMP_InputField>();
        // The field is activated, written and deactivated in that order so the edit ends the way a
        // player's does before the value is checked.
        volume.ActivateInputField();
        volume.text = "40";
        volume.DeactivateInputField();
        // The first child under Type holds the arrow buttons. One click on LeftButton must leave
        // anti-aliasing at TAA, as the asserts below expect.
        Assert.True(PointerHost.Click(Cell("setting_video_aa").transform.Find("Type").GetChild(0).Find("LeftButton").gameObject));
        EngineLoop.Run(0.1f);

        // Applied at once: mixer volume in dB, anti-aliasing on the camera; and stored.
        Assert.True(SettingsHandler.Instance.mixer.GetFloat("MasterVolume", out float db));
        // 40 on the setting is 0.4 of full scale. log10(0.4) is about -0.398, and times 30 that
        // gives about -11.94 dB, which is compared to three places.
        Assert.Equal(Mathf.Log10(0.4f) * 30f, db, 3);
        Assert.Equal(PostProcessLayer.Antialiasing.TemporalAntialiasing, ActiveCamera.instance.GetComponent<PostProcessLayer>().antialiasingMode);
        Assert.Equal(40f, PlayerPrefs.GetFloat("setting_audio_master"));
        // Apply leaves the settings page and returns to the main page.
        Click("ApplySettingsButton");
        Assert.IsType<MainMenuMainPage>(pages.currentPage);

        // A restart reads the stored values back.
        SettingsHandler.Q<FloatSetting>("setting_audio_master").SetValue(100f);
        // The in-memory value was set to 100 first, so only LoadSettings reading PlayerPrefs can
        // bring it back to 40.
        SettingsHandler.LoadSettings();
        Assert.Equal(40f, SettingsHandler.Q<FloatSetting>("setting_audio_master").value);
        Assert.Equal(AntiAlliasingSetting.Antialiasing.TAA, SettingsHandler.Q<AntiAlliasingSetting>("setting_video_aa").value);
        Assert.Equal(0, EngineLoop.ErrorCount);
    }

    [Fact]
    public void Job3_MainMenuLogsInAndItsButtonsLeadOn()
    {
        MainMenuPageHandler pages = Menu();
        // This event is written on the way into the menu, so its presence shows the start went
        // through login to the main page.
        Assert.True(Sent("entered_main_menu"));
        Assert.IsType<MainMenuMainPage>(pages.currentPage);
        Assert.True(Object.FindObjectOfType<PlayButton>().GetComponent<Button>().enabled);

        Click("InviteButton");
        Assert.IsType<MainMenuInvitePage>(pages.currentPage);
        // Back returns to the main page, where ShootingRangeButton is active again for FindActive.
        Click("BackButton");
        Click("ShootingRangeButton");
        // Loading another scene takes longer than the tenth of a second Click runs, so the engine
        // runs on before the scene name is read.
        EngineLoop.Run(0.5f);
        Assert.True(Sent("entered_shooting_range"));
        Assert.Equal("ShootingRange", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Job3_LoginShowsWrongVersionForAnOldBuild_TheNoticeOnlyOnTheFirstStart()
    {
        // A new player: an empty prefs folder.
        System.Environment.SetEnvironmentVariable("GAME_PREFS_DIR", Path.Combine(Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N")));
        // With the backend build "0.0-old" the start stops on WrongVersionPage instead of the
        // notice or the main page.
        Assert.IsType<WrongVersionPage>(Menu(false, "0.0-old").currentPage);
        // The same empty folder with the default build shows the first-start notice.
        MainMenuPageHandler pages = Menu(false);
        Assert.IsType<MainMenuFirstStartupPage>(pages.currentPage);
        Click("ContinueButton");
        Assert.IsType<MainMenuMainPage>(pages.currentPage);
        // Quitting ends this session, so the next Menu call is a restart. The third start reaches
        // the main page only if Continue stored that the notice was read.
        Application.Quit();

        Assert.IsType<MainMenuMainPage>(Menu(false).currentPage);
        Assert.Equal(0, EngineLoop.ErrorCount);
    }

    [Fact]
    public void Job4_LooksAreSavedShownAndSentAndAFriendShowsAsTheSecondKnight()
    {
        Menu();
        // SelectColorUI opens the picker. Color3 and Armor2 then pick colour index 3 and armour
        // index 2.
        Click("SelectColorUI");
        Click("Color3");
        Click("Armor2");
        PhotonServerConnector connector = PhotonServerConnector.Instance;
        Assert.Equal(3, PlayerPrefs.GetInt("SelectedColor"));
        Assert.Equal(2, PlayerPrefs.GetInt("selectedArmorIndex"));
        // Only the chosen armour mesh is enabled on the local knight.
        Assert.True(connector.localArmorKnight.armors[2].enabled && !connector.localArmorKnight.armors[0].enabled);
        // The looks travel as strings, both in the Photon player's custom properties and in the
        // Steam lobby member data.
        Assert.Equal("3", PhotonNetwork.LocalPlayer.CustomProperties[KnightFallKeys.HASH_COLOUR_KEY]);
        Assert.Equal("2", PhotonNetwork.LocalPlayer.CustomProperties[KnightFallKeys.HASH_ARMOR_KEY]);
        CSteamID lobby = PhotonServerConnector.SteamLobby.CurrentLobby;
        Assert.Equal("3", SteamMatchmaking.GetLobbyMemberData(lobby, SteamUser.GetSteamID(), "colour"));

        // A friend with progress 3 (pose tier 2) joins with colour 5 and armour 1.
        FriendProgressHandler.Instance.AddProgress(FriendId, 3);
        SteamHost.AddFriend(FriendId, "Friend", EPersonaState.k_EPersonaStateOnline, 480, null, 0);
        SteamHost.JoinLobbyAs(FriendId, lobby);
        // The friend's member data is set key by key, the way a client publishing it would.
        foreach (var (key, value) in new[] { ("name", "Friend"), ("colour", "5"), ("armor", "1"), ("ready", "1") })
        {
            SteamHost.SetMemberData(FriendId, lobby, key, value);
        }
        // A fifth of a second lets the lobby update reach the connector before the second knight
        // is checked.
        EngineLoop.Run(0.2f);
        Assert.True(connector.otherArmorKnight.gameObject.activeSelf);
        Assert.False(GameHost.FindActive("FriendGhost"));
        Assert.Equal("Friend", GameHost.FindActive("P2NameText").GetComponent<TextMeshProUGUI>().text);
        Assert.True(connector.otherArmorKnight.armors[1].enabled);
        Assert.Equal(Quaternion.Euler(0f, 0f, 60f), connector.otherArmorKnight.transform.Find("Arm").localRotation);
        // Both knights are compared against Tint of their database colour, so the tests and the
        // game apply the same hue-keeping darkening.
        Assert.Equal(Tint(3), Body(connector.localArmorKnight));
        Assert.Equal(Tint(5), Body(connector.otherArmorKnight));

        // Leaving the lobby hides the second knight and brings the FriendGhost placeholder back.
        Click("LeaveButton");
        Assert.True(GameHost.FindActive("FriendGhost"));
        Assert.False(connector.otherArmorKnight.gameObject.activeSelf);
        Assert.Equal(0, EngineLoop.ErrorCount);
    }

    private static Color Body(KnightVisuals knight)
    {
        // This reads _Color1 from sharedMaterial, the material the renderer shares, so reading it
        // does not create an instance.
        return knight.transform.Find("Body").GetComponent<Renderer>().sharedMaterial.GetColor("_Color1");
    }

    private static Color Tint(int colour)
    {
        Color.RGBToHSV(ColorDatabase.Instance.colors[colour], out float h, out float s, out float v);
        // The hue is kept while saturation is scaled by 0.65 and value by 0.85. A colour with s 1
        // and v 1 comes out at s 0.65 and v 0.85.
        return Color.HSVToRGB(h, s * 0.65f, v * 0.85f);
    }

    [Fact]
    public void Job5_InvitePageListsOnlineFriendsAndAClickInvites()
    {
        MainMenuPageHandler pages = Menu();
        // A 2x2 avatar whose top-left pixel is red.
        SteamHost.AddFriend(FriendId, "Playing", EPersonaState.k_EPersonaStateOnline, 480, new byte[] { 255, 0, 0, 255, 0, 0, 0, 255, 0, 0, 0, 255, 0, 0, 0, 255 }, 2);
        // The offline friend must be left out of the list, which is why exactly one cell is
        // expected below.
        SteamHost.AddFriend(FriendId + 1, "Away", EPersonaState.k_EPersonaStateOffline, 0, null, 0);
        Click("InviteButton");
        InviteCellUI[] cells = Object.FindObjectsOfType<InviteCellUI>();
        Assert.Single(cells);
        Assert.Equal("Playing", cells[0].m_usernameText.text);
        // This game, not another one.
        Assert.DoesNotContain("Other", cells[0].m_statusText.text);
        Assert.StartsWith("Playing", cells[0].m_statusText.text);
        // Unity counts texture rows from the bottom. Pixel (0, 1) of a 2-high texture is therefore
        // the top row, so the avatar is shown with its first row on top.
        Assert.Equal(Color.red, cells[0].m_image.sprite.texture.GetPixel(0, 1));

        Assert.True(PointerHost.Click(cells[0].gameObject));
        EngineLoop.Run(0.1f);
        // One click sends exactly one invite, pairing the current Steam lobby with the friend's
        // id, and the menu goes back to the main page.
        Assert.Equal((PhotonServerConnector.SteamLobby.CurrentLobby, new CSteamID(FriendId)), SteamHost.Invites.Single());
        Assert.IsType<MainMenuMainPage>(pages.currentPage);
        Assert.Equal(0, EngineLoop.ErrorCount);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void Job6_PlayJoinsARandomRoomOrCreatesOneAndLoadsLevel1(bool roomOpen)
    {
        Menu();
        // With roomOpen true, an open room holding one stranger exists, so the random join finds
        // it. Otherwise the game must create a room, which the creating_new_room event records.
        if (roomOpen)
        {
            PhotonHost.AddRoom("Open", 22, true, true, "Stranger");
        }
        Click("PlayButton");
        EngineLoop.Run(1f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.True(PhotonNetwork.InRoom);
        Assert.Equal(roomOpen, PhotonNetwork.CurrentRoom.Name == "Open");
        Assert.Equal(!roomOpen, Sent("creating_new_room"));
        Assert.True(Sent("searching_for_game"));
        Assert.Equal(0, EngineLoop.ErrorCount);
    }

    [Fact]
    public void Job6_DisconnectStopsTheSearchThenReconnectsAndPlayWorksAgain()
    {
        Menu();
        // The connection drops before the server answered the search.
        Assert.True(PointerHost.Click(GameHost.FindActive("PlayButton")));
        PhotonHost.DropConnection();
        // Three seconds gives the reconnect time to finish. The scene must still be index 0, and
        // the loading fade must be undone.
        EngineLoop.Run(3f);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.False(PhotonNetwork.InRoom);
        Assert.True(PhotonNetwork.IsConnectedAndReady);
        Assert.Equal(0f, GameHost.FindActive("TransistionCanvas").GetComponent<CanvasGroup>().alpha);

        // Play works again on the restored connection and reaches scene 1.
        Click("PlayButton");
        EngineLoop.Run(1f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void Job6_WrongRegionReconnectsThereAndThenSearches()
    {
        Menu();
        PhotonServerConnector connector = PhotonServerConnector.Instance;
        // ValidateRegion returns true for the region the client is already on and false when a
        // move is needed. Only the false call starts the reconnect, with StartGame passed as the
        // step to run afterwards.
        Assert.True(connector.ValidateRegion("us", true, connector.StartGame));
        Assert.False(connector.ValidateRegion("eu", true, connector.StartGame));
        EngineLoop.Run(1f);
        // After one second the client is on the eu region and already in a room, so StartGame ran
        // after the reconnect, and the Steam lobby's region follows.
        Assert.Equal("eu/*", PhotonNetwork.CloudRegion);
        Assert.True(PhotonNetwork.InRoom);
        Assert.Equal("eu", PhotonServerConnector.SteamLobby.GetRegion());
    }
}
