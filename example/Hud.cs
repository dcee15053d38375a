// What every play scene holds: the camera rig, the player registries, the HUD canvas and the escape menu.
using Landfall;
using Landfall.Settings;
using Landfall.UI;
using Landfall.UI.EscapeMenu;
using Landfall.UI.SettingsUI;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using UnityEngine.UI.ProceduralImage;

/// <summary>
/// Builds the objects every play scene shares by creating plain GameObjects and filling their
/// component fields directly in code. Build is the entry point; Sfx and Wave are public and are
/// also used by Prefabs for the player's sounds and flag motion.
/// </summary>
public static class Hud
{
    /// <summary>
    /// Builds it all; returns the HUD canvas.
    /// </summary>
    public static Transform Build()
    {
        // Registries and services the player prefab and the HUD look up.
        new GameObject("PlayerHandler", typeof(PlayerHandler));
        new GameObject("PlayerMovementSyncer", typeof(PlayerMovementSyncer));
        new GameObject("MonoCallbackBatcher", typeof(MonoCallbackBatcher));
        new GameObject("SFX_Player", typeof(SFX_Player));
        new GameObject("Interact", typeof(Interact));
        new GameObject("CursorHandler", typeof(CursorHandler));
        // The service objects above are bare roots with one component each, created before the
        // camera and canvas. The camera rig, the canvas and the fader are separate roots, and only
        // the canvas is returned to the caller.
        BuildCamera();
        Transform canvas = BuildCanvas();
        BuildFader();
        return canvas;
    }

    private static void BuildCamera()
    {
        // Offsets: the compositor sums its grandchildren into CameraOffset, which the camera movement adds.
        new GameObject("CameraOffset", typeof(CameraOffset));
        Transform compositor = new GameObject("CameraOffsetCompositor", typeof(CameraOffsetCompositor)).transform;
        // The shake spring is kept in a local so the camera rig's Gamefeel can be pointed at it
        // further down. Shake, Bob and Tilt are the compositor's children, and each spring sits
        // one level below them.
        PositionSpring shake = GameHost.Child<PositionSpring>(GameHost.Child(compositor, "Shake").transform, "ShakeSpring");
        Headbob bob = GameHost.Child<Headbob>(GameHost.Child(compositor, "Bob").transform, "Headbob");
        // Wave puts its peak at 0.25 + phase * 0.5. The up, side and rotation curves therefore
        // peak at 0.25, 0.375 and 0.5, so the three bob motions are staggered rather than in step.
        bob.bombCurveUp = Wave(0f);
        bob.bombCurveSide = Wave(0.25f);
        bob.bombCurveRot = Wave(0.5f);
        bob.up = 0.5f;
        bob.side = 0.5f;
        bob.rot = 0.5f;
        PlayerHeadTilt tilt = GameHost.Child<PlayerHeadTilt>(GameHost.Child(compositor, "Tilt").transform, "HeadTilt");
        // The tilt's rotation spring is added to the tilt's own object, so the tilt has a spring
        // as soon as it is built.
        tilt.rotSpring = tilt.gameObject.AddComponent<RotationSpring>();

        // The rig root carries the movement and the feedback components. The Camera itself is a
        // child made by BuildActiveCamera, so offsets applied to the rig move the camera with it.
        GameObject rig = new GameObject("MainCamera", typeof(MainCameraMovement), typeof(Gamefeel));
        Gamefeel feel = rig.GetComponent<Gamefeel>();
        feel.shakeSpring = shake;
        GameObject cam = BuildActiveCamera(rig.transform, "ActiveCamera");

        // Held items ride on the camera, moved by the holding motion's grandchildren.
        Transform holding = GameHost.Child(cam.transform, "HoldingMotion", typeof(HoldingMotion)).transform;
        // HoldingMotion is parented to the camera, so held items follow every camera offset. Sway
        // sits two levels below it, under Motion, and carries both a delta offset and a position
        // spring on one object.
        GameHost.Child(GameHost.Child(holding, "Motion").transform, "Sway", typeof(LocalPlayerDeltaOffset), typeof(PositionSpring));
        // The map the local player holds in slot 3.
        GameHost.Child<MapHandler>(holding, "Map");

        // The ghost overlay Gamefeel shows under the key "DEAD".
        feel.keyedObjects.Add(new Gamefeel.KeyedObjects { key = "DEAD", objects = new[] { GameHost.Child(cam.transform, "DeadOverlay") } });
    }

    /// <summary>
    /// The camera the game renders with, its post-processing and the volume the video settings configure.
    /// </summary>
    public static GameObject BuildActiveCamera(Transform parent, string name)
    {
        // All five components share one object, so the post-process layer, the volume and the
        // configurator all act on this camera.
        GameObject cam = GameHost.Child(parent, name, typeof(Camera), typeof(PostProcessLayer), typeof(PostProcessVolume),
            typeof(MainPostVolumeConfigurator), typeof(ActiveCamera));
        // The field of view is read from the settings registry by key, so SettingsHandler must
        // already hold that setting when this runs.
        cam.GetComponent<ActiveCamera>().fieldOfViewSetting = SettingsHandler.Q<FloatSetting>("setting_video_fov");
        // A fresh profile is made on every call, holding only ambient occlusion. It is assigned as
        // the shared profile, so readers of sharedProfile see this same instance.
        PostProcessProfile profile = ScriptableObject.CreateInstance<PostProcessProfile>();
        profile.AddSettings<AmbientOcclusion>();
        cam.GetComponent<PostProcessVolume>().sharedProfile = profile;
        return cam;
    }

    private static Transform BuildCanvas()
    {
        // The canvas has no parent, so it is a scene root. UI children created later draw above
        // earlier siblings.
        Transform canvas = GameHost.Ui<Canvas>(null, "MainCanvas").transform;
        canvas.gameObject.AddComponent<MainCanvas>();

        UI_HPBar hp = GameHost.Ui<UI_HPBar>(canvas, "UI_HPBar");
        // The two cached transforms are taken from the images just made, so each image and its
        // transform refer to the same object.
        hp.white = GameHost.Ui<ProceduralImage>(hp.transform, "White");
        hp.fill = GameHost.Ui<ProceduralImage>(hp.transform, "Fill");
        hp.whiteT = hp.white.transform;
        hp.fillT = hp.fill.transform;

        // The crosshair sits under its toggler on a CanvasGroup, with Spread and HitMarker as its
        // two images.
        Transform toggler = GameHost.Ui<UI_CrosshairToggler>(canvas, "UI_CrosshairToggler").transform;
        Transform crosshair = GameHost.Ui<CanvasGroup>(toggler, "UI_Crosshair").transform;
        crosshair.gameObject.AddComponent<UI_Crosshair>();
        GameHost.Ui<Image>(crosshair, "Spread");
        GameHost.Ui<Image>(crosshair, "HitMarker");

        // EaseInOut has flat ends and maps time 0 to 0 and time 1 to 40. It passes 20 at 0.5.
        GameHost.Ui<ProceduralImage>(canvas, "UI_Slow").gameObject.AddComponent<UI_Slow>().sizeCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 40f);

        UI_Channeling channel = GameHost.Ui<CanvasGroup>(canvas, "UI_Channeling").gameObject.AddComponent<UI_Channeling>();
        GameHost.Ui<ProceduralImage>(channel.transform, "Fill");
        GameHost.Ui<TextMeshProUGUI>(channel.transform, "Text");

        Transform interact = GameHost.Ui<UI_Interact>(canvas, "UI_Interact").transform;
        // The prompt's text is preset to the label E.
        GameHost.Ui<TextMeshProUGUI>(GameHost.Ui<CanvasGroup>(interact, "Prompt").transform, "Text").text = "E";

        Transform chat = GameHost.Ui<UI_Chat>(canvas, "UI_Chat").transform;
        GameHost.Ui<TextMeshProUGUI>(GameHost.Ui<Image>(chat, "Chat").transform, "Text");

        TextSplash splash = GameHost.Ui<TextSplash>(canvas, "TextSplash");
        // The splash text starts disabled, so it is hidden until something enables it.
        GameHost.Ui<TextMeshProUGUI>(splash.transform, "Text").enabled = false;
        // Each profile pairs a key with one line of text. Splash gives every profile white text
        // and a textTime of 2.
        splash.splashes.Add(Splash("Cold", "So cold..."));
        splash.splashes.Add(Splash("MissMyHorse", "I miss my horse"));
        splash.splashes.Add(Splash("NotMyHorse", "That is not my horse"));
        splash.splashes.Add(Splash("WrongWay", "Wrong way"));

        HeaderHandler header = GameHost.Ui<HeaderHandler>(canvas, "HeaderHandler");
        // The header's Animator gets no controller here.
        header.gameObject.AddComponent<Animator>();
        header.headerText = GameHost.Ui<TextMeshProUGUI>(header.transform, "Header");
        header.subtitleText = GameHost.Ui<TextMeshProUGUI>(header.transform, "Subtitle");
        // Each header cue is a standalone SFX_Instance from Sfx, named after its event.
        header.sfx_KnightsApproaching = Sfx("KnightsApproaching");
        header.sfx_TownNearby_Empty = Sfx("TownNearby_Empty");
        header.sfx_TownNearby_Occupied = Sfx("TownNearby_Occupied");
        header.sfx_EnterTown_Empty = Sfx("EnterTown_Empty");
        header.sfx_EnterTown_Occupied = Sfx("EnterTown_Occupied");
        header.sfx_Nightfall = Sfx("Nightfall");
        header.sfx_Dawn = Sfx("Dawn");

        NoticesAndNamePlates(canvas);

        KillAnim kill = GameHost.Ui<KillAnim>(canvas, "KillAnim");
        GameHost.Ui<TextMeshProUGUI>(kill.transform, "Text");
        kill.gameObject.AddComponent<Animator>();

        GameHost.Ui<UI_Clock>(canvas, "UI_Clock");

        // The lobby's waiting screen; every play scene has one so the menu's Back can close it.
        WaitingForPlayersUI waiting = GameHost.Ui<WaitingForPlayersUI>(canvas, "WaitingForPlayersUI");
        // waiting.ui is the Waiting image's object, and the text and chamber are its children.
        // Deactivating that one object therefore hides all of them.
        waiting.ui = GameHost.Ui<Image>(waiting.transform, "Waiting").gameObject;
        waiting.waitingText = GameHost.Ui<TextMeshProUGUI>(waiting.ui.transform, "Text");
        waiting.revolverChamberUI = GameHost.Ui<Image>(waiting.ui.transform, "Chamber").GetComponent<RectTransform>();
        // The chamber curve runs from 0 to 1 over one unit of time with flat ends.
        waiting.revolverChamberAnimationCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

        // The escape menu is built last, so it is the canvas's last child and draws above every
        // HUD element created before it.
        BuildEscapeMenu(canvas);
        return canvas;
    }

    /// <summary>
    /// The notification line and the name plates, which the menu has too.
    /// </summary>
    public static void NoticesAndNamePlates(Transform canvas)
    {
        NotificationHandler notice = GameHost.Ui<NotificationHandler>(canvas, "NotificationHandler");
        // The notification text also starts disabled.
        GameHost.Ui<TextMeshProUGUI>(notice.transform, "Text").enabled = false;

        NamePlateHandler plates = GameHost.Ui<NamePlateHandler>(canvas, "NamePlateHandler");
        // The single cell acts as a template. It is filled, deactivated and then handed to the
        // handler as m_cellPrefab, so the template itself never shows.
        NamePlateUICell cell = GameHost.Ui<NamePlateUICell>(plates.transform, "NamePlateCell");
        // GameHost.Set takes the member name as a string. The Name and Distance texts are children
        // of the cell itself.
        GameHost.Set(cell, "m_text", GameHost.Ui<TextMeshProUGUI>(cell.transform, "Name"));
        GameHost.Set(cell, "m_distanceText", GameHost.Ui<TextMeshProUGUI>(cell.transform, "Distance"));
        cell.gameObject.SetActive(false);
        GameHost.Set(plates, "m_cellPrefab", cell.gameObject);
        // The size curve goes from 1 at time 0 to 0.5 at time 100 with flat ends, giving 0.75 at
        // 50. Past 100 it holds 0.5.
        GameHost.Set(plates, "m_sizeOverDistanceCurve", AnimationCurve.EaseInOut(0f, 1f, 100f, 0.5f));
    }

    private static void BuildEscapeMenu(Transform canvas)
    {
        // The CanvasGroup is created first, and EscapeMenu and the page handler are then added to
        // the same object.
        EscapeMenu menu = GameHost.Ui<CanvasGroup>(canvas, "EscapeMenu").gameObject.AddComponent<EscapeMenu>();
        // An alpha of 0 keeps the menu invisible at start.
        menu.GetComponent<CanvasGroup>().alpha = 0f;
        EscapeMenuPageHandler handler = menu.gameObject.AddComponent<EscapeMenuPageHandler>();
        EscapeMenuMainPage main = GameHost.Ui<EscapeMenuMainPage>(menu.transform, "EscapeMenuMainPage");
        main.escapeMenu = menu;
        main.resumeButton = GameHost.Ui<Button>(main.transform, "ResumeButton");
        main.settingsButton = GameHost.Ui<Button>(main.transform, "SettingsButton");
        main.backToMenuButton = GameHost.Ui<Button>(main.transform, "BackToMenuButton");
        main.cancelButton = GameHost.Ui<Button>(main.transform, "CancelButton");
        // Only Cancel is wired here, straight to CloseMenu. The other buttons are just stored in
        // the main page's fields.
        main.cancelButton.onClick.AddListener(menu.CloseMenu);
        GameHost.Ui<Button>(main.transform, "QuitButton").gameObject.AddComponent<QuitButton>();
        // The settings page is parented under the menu, starts inactive and points back to the
        // main page as its parent.
        SettingsMenu settings = SettingsUi.Build(menu.transform);
        settings.parentPage = main;
        settings.gameObject.SetActive(false);
        main.settingsPage = settings;
        menu.mainPage = main;
        // The handler starts on the same main page the menu holds as mainPage.
        handler.currentPage = main;
    }

    /// <summary>
    /// The screen fader on a root of its own, kept across scene loads (a second one removes itself).
    /// </summary>
    public static void BuildFader()
    {
        // This root has no parent, so it sits outside MainCanvas and carries its own Canvas and
        // CanvasGroup.
        GameObject root = new GameObject("TransistionCanvas", typeof(RectTransform), typeof(Canvas), typeof(CanvasGroup));
        TransistionHandler fader = root.AddComponent<TransistionHandler>();
        fader.canvasGroup = root.GetComponent<CanvasGroup>();
        // Alpha 0 with no raycast blocking makes the fader start invisible and lets clicks pass
        // through to the UI beneath.
        fader.canvasGroup.alpha = 0f;
        fader.canvasGroup.blocksRaycasts = false;
        fader.quouteText = GameHost.Ui<TextMeshProUGUI>(root.transform, "Quote");
        // The fade-in curve runs 0 to 1 and the fade-out curve 1 to 0, each over one unit of time
        // with flat ends.
        fader.fadeInCure = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
        fader.fadeOutCure = AnimationCurve.EaseInOut(0f, 1f, 1f, 0f);
    }

    /// <summary>
    /// Builds a standalone SFX_Instance in memory, named after the argument. It is used for the
    /// header cues here and for the player's sounds in Prefabs.
    /// </summary>
    public static SFX_Instance Sfx(string name)
    {
        SFX_Instance sfx = ScriptableObject.CreateInstance<SFX_Instance>();
        sfx.name = name;
        // The single clip shares the instance's name and is created with one channel at 44100 Hz.
        sfx.clips = new[] { AudioClip.Create(name, 0, 1, 44100, false) };
        return sfx;
    }

    private static TextSplashProfile Splash(string key, string text)
    {
        // Each call makes a new profile holding the key and a single text, coloured white with a
        // textTime of 2.
        TextSplashProfile profile = new TextSplashProfile { profileKey = key, textColor = Color.white, textTime = 2f };
        profile.texts.Add(text);
        return profile;
    }

    public static AnimationCurve Wave(float phase)
    {
        // The curve has three keys: 0 at time 0, 1 at 0.25 + phase * 0.5, and 0 at time 1, so it
        // rises and falls once. Phase 0 peaks at 0.25 and phase 0.5 at 0.5. Only phases between
        // -0.5 and 1.5 keep the peak inside 0 to 1.
        return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.25f + phase * 0.5f, 1f), new Keyframe(1f, 0f));
    }
}
