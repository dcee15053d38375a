// The "StartMenu" scene (build index 0): connection, party lobby, knight previews and the menu pages, built in code.
using Landfall;
using Landfall.Poses;
using Landfall.UI;
using Landfall.UI.MainMenu;
using Landfall.UI.SettingsUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class StartMenuScene
{
    /// <summary>
    /// Six poses, one per friendship tier; with 30 degrees per tier the arm goes from 0 degrees in
    /// Pose0 to 150 degrees in Pose5.
    /// </summary>
    private const int PoseCount = 6;
    private static GameObject inviteCellPrefab;
    /// <summary>
    /// Built on first use and shared by every knight's Poseable.
    /// </summary>
    private static PoseData[] poses;

    public static void Build()
    {
        // First, so its Awake has set the instance the connector's Awake subscribes to.
        new GameObject("ConnectionDalvibexCopy", typeof(ConnectionDalvibexCopy));
        Hud.BuildFader();
        Hud.BuildActiveCamera(null, "MenuCamera");

        // The two preview knights stand 2 units apart, at x = -1 and x = 1, both 5 units ahead
        // along z.
        KnightVisuals local = BuildKnight("LocalKnight", new Vector3(-1f, 0f, 5f), TeamColorable.TeamColor.Player01Color);
        KnightVisuals friend = BuildKnight("FriendKnight", new Vector3(1f, 0f, 5f), TeamColorable.TeamColor.Player02Color);
        // The friend knight starts hidden, and the ghost marks its spot; both are given to the
        // connector below as the joined and ghost objects.
        friend.gameObject.SetActive(false);
        GameObject ghost = new GameObject("FriendGhost");
        ghost.transform.position = new Vector3(1f, 0f, 5f);

        Transform canvas = new GameObject("MenuCanvas", typeof(RectTransform), typeof(Canvas)).transform;
        Hud.NoticesAndNamePlates(canvas);

        MainMenuPageHandler handler = GameHost.Ui<MainMenuPageHandler>(canvas, "MainMenuPageHandler");
        handler.m_backgroundAlphaGroup = GameHost.Ui<CanvasGroup>(handler.transform, "Background");
        // The background group starts fully transparent.
        handler.m_backgroundAlphaGroup.alpha = 0f;
        MainMenuMainPage main = GameHost.Ui<MainMenuMainPage>(handler.transform, "MainMenuMainPage");
        // The main page starts as the current page; every other page is deactivated further down.
        handler.currentPage = main;
        main.m_inviteButton = GameHost.Ui<Button>(main.transform, "InviteButton");
        main.m_settingsButton = GameHost.Ui<Button>(main.transform, "SettingsButton");
        main.m_shootingRangeButton = GameHost.Ui<Button>(main.transform, "ShootingRangeButton");
        // The version-text object also gets a TextMeshProUGUI on the same GameObject.
        GameHost.Ui<PhotonVersionText>(main.transform, "PhotonVersionText").gameObject.AddComponent<TextMeshProUGUI>();

        MainMenuInvitePage invite = GameHost.Ui<MainMenuInvitePage>(handler.transform, "MainMenuInvitePage");
        invite.backButton = GameHost.Ui<Button>(invite.transform, "BackButton");
        invite.backPage = main;
        invite.content = GameHost.Child(invite.transform, "Content", typeof(RectTransform)).transform;
        invite.cellPrefab = InviteCellPrefab();

        SettingsMenu settings = SettingsUi.Build(handler.transform);
        // The settings page's parentPage is set by the caller, as SettingsUi.Build expects.
        settings.parentPage = main;

        MainMenuFirstStartupPage first = GameHost.Ui<MainMenuFirstStartupPage>(handler.transform, "MainMenuFirstStartupPage");
        first.mainPage = main;
        first.continueButton = GameHost.Ui<Button>(first.transform, "ContinueButton");
        WrongVersionPage wrong = GameHost.Ui<WrongVersionPage>(handler.transform, "WrongVersionPage");
        GameHost.Ui<TextMeshProUGUI>(wrong.transform, "Text").text = "WRONG VERSION - PLEASE UPDATE";
        main.m_invitePage = invite;
        main.m_settingPage = settings;
        main.m_firstStartupPage = first;
        main.m_wrongBuildPage = wrong;
        // All pages but the main one start inactive.
        foreach (UIPage page in new UIPage[] { invite, settings, first, wrong })
        {
            page.gameObject.SetActive(false);
        }

        Button play = GameHost.Ui<Button>(main.transform, "PlayButton");
        // The PlayButton component sits on the play button's own object, and the sword child is
        // pointed back at it.
        PlayButton playButton = play.gameObject.AddComponent<PlayButton>();
        GameHost.Set(playButton, "m_ConnectingText", GameHost.Ui<TextMeshProUGUI>(main.transform, "ConnectingText"));
        GameHost.Ui<PlayButtonSword>(play.transform, "Sword").PlayButton = playButton;

        SelectColorUI colorUI = BuildColorPicker(main.transform);
        ArmorSelectionTABS tabs = GameHost.Ui<ArmorSelectionTABS>(main.transform, "ArmorSelectionTABS");
        // One tab per armour, named Armor0, Armor1 and so on, each with its index matching its
        // name; every selection graphic starts off.
        for (int i = 0; i < Prefabs.ArmorCount; i++)
        {
            ArmorSelectionButton tab = GameHost.Ui<ArmorSelectionButton>(tabs.transform, "Armor" + i);
            tab.index = i;
            tab.selectedGraphic = GameHost.Ui<Image>(tab.transform, "Selected").gameObject;
            tab.selectedGraphic.SetActive(false);
        }

        PhotonServerConnector connector = new GameObject("PhotonServerConnector").AddComponent<PhotonServerConnector>();
        tabs.Connector = connector;
        connector.localArmorKnight = local;
        connector.otherArmorKnight = friend;
        // Colourables are in the same order as the knights given above: local first, then friend.
        connector.teamColorables = new[] { local.GetComponent<TeamColorable>(), friend.GetComponent<TeamColorable>() };
        // Finds the "Head" children that BuildKnight created by name, two units above each knight.
        GameHost.Set(connector, "headPosLocalPlayer", local.transform.Find("Head"));
        GameHost.Set(connector, "headPosOtherPlayer", friend.transform.Find("Head"));
        GameHost.Set(connector, "_pageHandler", handler);
        GameHost.Set(connector, "m_PlayButton", play);
        GameHost.Set(connector, "m_LeaveButton", GameHost.Ui<Button>(main.transform, "LeaveButton"));
        GameHost.Set(connector, "m_InviteButton", main.m_inviteButton);
        GameHost.Set(connector, "m_P1Image", GameHost.Ui<Image>(main.transform, "P1Image"));
        GameHost.Set(connector, "m_P2Image", GameHost.Ui<Image>(main.transform, "P2Image"));
        GameHost.Set(connector, "m_FriendGhostObject", ghost);
        GameHost.Set(connector, "m_FriendJoinedObject", friend.gameObject);
        GameHost.Set(connector, "m_P2NameText", GameHost.Ui<TextMeshProUGUI>(main.transform, "P2NameText"));
    }

    /// <summary>
    /// A preview knight: armour pieces, a tinted body, a head point and two posed bones.
    /// </summary>
    private static KnightVisuals BuildKnight(string name, Vector3 position, TeamColorable.TeamColor color)
    {
        KnightVisuals visuals = Prefabs.Knight(null, name, color);
        GameObject knight = visuals.gameObject;
        knight.transform.position = position;
        // The head point sits 2 units above the knight's origin.
        GameHost.Child(knight.transform, "Head").transform.localPosition = Vector3.up * 2f;
        GameHost.Child<TrackedBone>(knight.transform, "Spine");
        GameHost.Child<TrackedBone>(knight.transform, "Arm");
        // Every knight gets the same cached PoseData array.
        GameHost.Set(knight.AddComponent<Poseable>(), "m_Poses", Poses());
        return visuals;
    }

    /// <summary>
    /// One pose per friendship tier: the arm is raised further with each tier.
    /// </summary>
    private static PoseData[] Poses()
    {
        // Filled on the first call only; later calls return the same six assets.
        if (poses == null)
        {
            poses = new PoseData[PoseCount];
            for (int i = 0; i < PoseCount; i++)
            {
                poses[i] = ScriptableObject.CreateInstance<PoseData>();
                poses[i].name = "Pose" + i;
                // Each pose has two entries, presumably one per tracked bone in the order Spine,
                // Arm. The first entry is the same in all poses; the second rotates by 30 * i
                // about z, so Pose2 gets 60 degrees.
                poses[i].localPosistions = new[] { Vector3.up, new Vector3(0.5f, 1.5f, 0f) };
                poses[i].localRotations = new[] { Quaternion.identity, Quaternion.Euler(0f, 0f, 30f * i) };
            }
        }
        return poses;
    }

    private static SelectColorUI BuildColorPicker(Transform parent)
    {
        SelectColorUI colorUI = GameHost.Ui<SelectColorUI>(parent, "SelectColorUI");
        GameHost.Set(colorUI, "m_selectedGroup", GameHost.Ui<CanvasGroup>(colorUI.transform, "Hover"));
        colorUI.selectedColorImage = GameHost.Ui<Image>(colorUI.transform, "SelectedColor");
        SelectColorMenuUI menu = GameHost.Ui<SelectColorMenuUI>(parent, "SelectColorMenuUI");
        menu.ColorUI = colorUI;
        menu.contentParent = GameHost.Child(menu.transform, "Content", typeof(RectTransform)).transform;
        // One cell per colour in ColorDatabase.Instance.colors, named Color0 and up; an empty
        // colour list leaves the menu without cells.
        for (int i = 0; i < ColorDatabase.Instance.colors.Length; i++)
        {
            SelectColorCell cell = GameHost.Ui<SelectColorCell>(menu.contentParent, "Color" + i);
            cell.selectedGroup = GameHost.Ui<CanvasGroup>(cell.transform, "Hover");
            cell.image = GameHost.Ui<Image>(cell.transform, "Swatch");
        }
        colorUI.selectMenu = menu;
        // The colour menu starts hidden until it is opened.
        menu.gameObject.SetActive(false);
        return colorUI;
    }

    private static GameObject InviteCellPrefab()
    {
        if (inviteCellPrefab == null)
        {
            inviteCellPrefab = EngineLoop.CreatePrefab("InviteCell", root =>
            {
                InviteCellUI cell = root.AddComponent<InviteCellUI>();
                cell.m_selectedGroup = GameHost.Ui<CanvasGroup>(root.transform, "Hover");
                cell.m_image = GameHost.Ui<Image>(root.transform, "Avatar");
                cell.m_usernameText = GameHost.Ui<TextMeshProUGUI>(root.transform, "Username");
                cell.m_statusText = GameHost.Ui<TextMeshProUGUI>(root.transform, "Status");
                // These three colours tint an invite cell's status.
                cell.m_onlineColor = Color.green;
                cell.m_playingColor = Color.cyan;
                cell.m_playingOtherColor = Color.yellow;
            });
        }
        return inviteCellPrefab;
    }
}
