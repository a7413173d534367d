/*
 * Tests the menu scenes: menus switched by touch, mouse, pad and Escape, the credits scroll, map
 * selection locked by objectives, the briefing, perk and streak selection, sound and music
 * volumes, the gore toggle, the video panel with OK and Cancel, resolution adjusters, and the
 * remaining buttons and drag strips. Menu scripts sit on 40 px GUITextures at viewport points, so
 * Tap converts a viewport point to pixels through At and clicks the script placed there. Touch and
 * Press hold a touch or a key for one frame and then clear it.
 */
using UnityEngine;
using Xunit;

public class MenuTests : HostTest
{
    /// <summary>A script on a 40 px GUITexture centred on the viewport point (x, y), its sounds set.</summary>
    static T Gui<T>(float x, float y, GameObject parent = null) where T : Component
    {
        // A GUITexture is made directly; any other script gets a GUITexture added beside it, which
        // it reads through c.guiTexture.
        T c = typeof(T) == typeof(GUITexture) ? Make<T>("Gui") : Make<T>(typeof(T).Name, typeof(GUITexture));
        c.transform.position = new Vector3(x, y, 0);
        // A zero scale leaves the pixel inset as the whole size, so the 40 px square is centred on
        // the viewport point.
        c.transform.localScale = Vector3.zero;
        c.guiTexture.pixelInset = new Rect(-20, -20, 40, 40);
        if (parent != null) c.transform.parent = parent.transform;
        // Reflection fills every public AudioSource field of the script with the one shared Audio
        // source.
        foreach (var f in typeof(T).GetFields())
            if (f.FieldType == typeof(AudioSource)) f.SetValue(c, Audio());
        return c;
    }

    static GUITexture G(float x = 0, float y = 0) { return Gui<GUITexture>(x, y); }
    /// <summary>
    /// Converts viewport to pixels: on a 1280 x 720 screen, (0.5, 0.5) gives (640, 360).
    /// </summary>
    static Vector3 At(float x, float y) { return new Vector3(x * Screen.width, y * Screen.height, 0); }
    static void Tap(float x, float y) { Click(At(x, y)); }
    /// <summary>
    /// A single Audio object is reused, so every script and the oneShots check share the same
    /// source.
    /// </summary>
    static AudioSource Audio() { return (GameObject.Find("Audio") ?? new GameObject("Audio", typeof(AudioSource))).audio; }
    static Resolution Res(int w, int h) { return new Resolution { width = w, height = h }; }
    static GameObject Closed(string name) { GameObject g = new GameObject(name); g.active = false; return g; }

    static void Touch(TouchPhase phase, float x, float y, float dx = 0)
    {
        // The touch is present for exactly one frame, and dx becomes the horizontal deltaPosition
        // that drags read.
        Input.SetTouches(new Touch { phase = phase, position = At(x, y), deltaPosition = new Vector2(dx, 0) });
        Host.Step();
        Input.SetTouches();
    }

    static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Host.Step();
        Input.SetKey(key, false);
        Host.Step();
    }

    static WhiteFade Fade()
    {
        WhiteFade fade = Make<WhiteFade>("Fade", typeof(GUITexture));
        fade.fadeSpeed = 1f;
        fade.guiTexture.color = new Color(1, 1, 1, 0);
        return fade;
    }

    static MenuSwitch Menus(int count)
    {
        // The MenuSwitch's own GUIText doubles as its resolution display.
        MenuSwitch ms = Make<MenuSwitch>("Menus", typeof(GUIText));
        ms.resDisplay = ms.guiText; ms.audioComponent = Audio(); ms.whiteFade = Fade();
        ms.menus = new GameObject[count];
        for (int i = 0; i < count; i++) ms.menus[i] = new GameObject("Menu" + i);
        return ms;
    }

    [Fact]
    public void J3_TouchMouseAndPadSwitchMenusAndEscapeStepsBack()
    {
        MenuSwitch ms = Menus(7);
        OuyaController pad = Make<OuyaController>("Pad");
        Make<SplashTouch>("Splash").screenSwitch = ms;
        MainMenuButton play = Gui<MainMenuButton>(0.2f, 0.5f, ms.menus[1]);
        play.gui = play.guiTexture; play.menuSwitch = ms; play.nextMenu = 3;
        OuyaMainMenuSelect select = Gui<OuyaMainMenuSelect>(0, 0, ms.menus[1]);
        select.ouyaInput = pad; select.menuSwitch = ms; select.frameGUI = select.guiTexture;
        select.selections = new[] { G(), G(), G() };
        // Menu 0 is the splash, and any touch on it moves to menu 1.
        Host.Step();
        Assert.True(ms.menus[0].active && !ms.menus[1].active);
        Touch(TouchPhase.Began, 0.9f, 0.9f);
        Host.Step();
        Assert.True(ms.menus[1].active && !ms.menus[0].active);
        // The play button at (0.2, 0.5) opens its nextMenu, 3, and Escape from 3 steps back to 1.
        Tap(0.2f, 0.5f);
        Assert.Equal(3, ms.currentMenu);
        Press(KeyCode.Escape);
        Assert.Equal(1, ms.currentMenu);
        // The mouse is moved off the play button before the arrow keys change the pad selection.
        Input.mousePosition = At(0.9f, 0.9f);
        // Two downs select the third of the three entries. The tap at (0.9, 0.9) that follows,
        // away from every button, then opens menu 6.
        Press(KeyCode.DownArrow);
        Press(KeyCode.DownArrow);
        Assert.True(select.selections[2].enabled && !select.selections[1].enabled);
        Tap(0.9f, 0.9f);
        Assert.True(ms.menus[6].active && !ms.menus[1].active);
    }

    [Fact]
    public void J4_CreditsScrollAndATouchAfterOneSecondGoesBack()
    {
        PlayerPrefs.SetInt("StartMenu", 6);
        MenuSwitch ms = Menus(7);
        ms.currentMenu = 6;
        AboutText text = Make<AboutText>("About", typeof(GUIText));
        text.transform.parent = ms.menus[6].transform;
        AboutMenuItemScroll scroll = Make<AboutMenuItemScroll>("Scroll");
        scroll.transform.parent = ms.menus[6].transform;
        scroll.logo = G(); scroll.aboutText = text.guiText; scroll.menuSwitch = ms; scroll.audioComponent = Audio();
        // The text starts at y -300 and scrolls 60 px per second, so after 1 s it is near -240,
        // checked within -241 to -237.
        scroll.textStartY = -300; scroll.scrollSpeed = 60;
        Host.Step(2);
        Assert.StartsWith("RED is copyright", text.guiText.text);
        // A touch in the first second leaves the credits open; one after it goes back to menu 1.
        Touch(TouchPhase.Began, 0.5f, 0.5f);
        Assert.Equal(6, ms.currentMenu);
        Host.Run(1f);
        Assert.InRange(scroll.aboutText.pixelOffset.y, -241f, -237f);
        Touch(TouchPhase.Began, 0.5f, 0.5f);
        Assert.Equal(1, ms.currentMenu);
    }

    static Objectives Briefing()
    {
        Objectives o = Make<Objectives>("Briefing");
        o.gameObject.active = false;
        for (int i = 0; i < 4; i++)
        {
            // Map one's objectives are saved under One0 to One3 and map two's under Two0 to Two3.
            o.mapOneObjectives[i] = new Objective { prefsName = "One" + i };
            o.mapTwoObjectives[i] = new Objective { prefsName = "Two" + i, name = "Street " + i };
        }
        return o;
    }

    static void Done(string map, int count)
    {
        // Marks the first count objectives of the map done and the rest not: Done("One", 3) sets
        // One0 to One2 to 1 and One3 to 0.
        for (int i = 0; i < 4; i++) PlayerPrefs.SetInt(map + i, i < count ? 1 : 0);
    }

    static OuyaLevelSelect MapSelect()
    {
        OuyaLevelSelect s = Make<OuyaLevelSelect>("Maps");
        s.objectives = Briefing();
        s.audioComponent = Audio();
        s.selections = new[] { G(), G(), G() };
        s.touchArea = Make<GUITexture>("Area");
        s.touchArea.transform.position = new Vector3(0.5f, 0.5f, 0);
        s.selectButton = new GameObject("Select"); s.cinematicButton = new GameObject("Cinematic");
        s.streetLocked = new Texture(); s.forestLocked = new Texture();
        return s;
    }

    [Fact]
    public void J5_ArrowsAndDragsPickAnUnlockedMapAndTheCinematicReplaysItsComic()
    {
        // This is set before the selector starts, and by the second frame it reads 0 again.
        PlayerPrefs.SetInt("One0", 1);
        OuyaLevelSelect maps = MapSelect();
        LeveSelectArrow right = Gui<LeveSelectArrow>(0.9f, 0.1f);
        right.select = maps; right.direction = 1;
        Gui<CinematicButton>(0.1f, 0.1f, maps.cinematicButton);
        Host.Step(2);
        Assert.Equal(0, PlayerPrefs.GetInt("One0"));
        // All four map-one objectives done unlock map 1, whose comic is marked as seen.
        Done("One", 4);
        PlayerPrefs.SetInt("SeenStreetComic", 1);
        // The right arrow moves to map 1, saves it as Map and shows the Select and Cinematic
        // buttons.
        Tap(0.9f, 0.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("Map"));
        Assert.True(maps.selectButton.active && maps.cinematicButton.active);
        // Dragging 200 px left moves to map 2, which is locked because no map-two objective is
        // done. It shows forestLocked, hides Select and leaves Map at 1.
        Touch(TouchPhase.Moved, 0.5f, 0.5f, -200);
        Host.Step();
        Assert.Equal(2, maps.curSelection);
        Assert.Same(maps.forestLocked, maps.selections[2].texture);
        Assert.False(maps.selectButton.active);
        Assert.Equal(1, PlayerPrefs.GetInt("Map"));
        // After dragging back to map 1, the cinematic button replays that map's comic:
        // CurrentComic becomes 1 and the ComicsNonStory scene loads.
        Touch(TouchPhase.Moved, 0.5f, 0.5f, 200);
        Host.Step();
        Tap(0.1f, 0.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentComic"));
        Assert.Equal("ComicsNonStory", Application.loadedLevelName);
    }

    [Theory]
    [InlineData(1, 3, 4, false)]
    [InlineData(1, 4, 0, true)]
    [InlineData(2, 4, 3, false)]
    [InlineData(2, 0, 4, true)]
    public void MapUnlocksWhenAllFourObjectivesOfTheMapBeforeItAreDone(int map, int doneOne, int doneTwo, bool unlocked)
    {
        // Map 1 needs all four of One and map 2 all four of Two, whatever the other map's count. A
        // locked map leaves Map at 0 and hides Select.
        OuyaLevelSelect maps = MapSelect();
        Host.Step();
        Done("One", doneOne); Done("Two", doneTwo);
        maps.curSelection = map;
        Host.Step();
        Assert.Equal(unlocked ? map : 0, PlayerPrefs.GetInt("Map"));
        Assert.Equal(unlocked, maps.selectButton.active);
    }

    [Fact]
    public void J6_BriefingShowsTheMapsObjectivesAndPlayLoadsItsComicOnceAllAreDone()
    {
        MenuSwitch ms = Menus(0);
        Objectives brief = Briefing();
        brief.gameObject.active = true;
        brief.messenger = Make<ObjectivesMessenger>("Messenger");
        brief.fade = Fade();
        for (int i = 0; i < 4; i++)
            brief.objectiveSpacesGUI[i] = new ObjectiveSpace { icon = G(), completionGreen = G(), title = Make<GUIText>("T"), description = Make<GUIText>("D") };
        foreach (ObjectiveSpace space in brief.objectiveSpacesGUI) space.completionGreen.enabled = false;
        PerkSelectButton play = Gui<PerkSelectButton>(0.5f, 0.1f);
        play.menuSwitch = ms; play.objectivesMenu = brief; play.fade = brief.fade; play.backButton = new GameObject("Back");
        ObjectiveGreen green = Make<ObjectiveGreen>("Green");
        // After two frames with Map 2, the ObjectiveGreen object is inactive.
        PlayerPrefs.SetInt("Map", 2);
        Host.Step(2);
        Assert.False(green.gameObject.active);
        // Map 1 shows map two's objectives: titles come from mapTwoObjectives, rows 0 and 1 get
        // green ticks from Done("Two", 2), and the messenger holds the same objects.
        PlayerPrefs.SetInt("Map", 1);
        Done("Two", 2);
        Host.Step();
        Assert.Equal("Street 3", brief.objectiveSpacesGUI[3].title.text);
        Assert.True(brief.objectiveSpacesGUI[1].completionGreen.enabled);
        Assert.False(brief.objectiveSpacesGUI[2].completionGreen.enabled);
        Assert.Same(brief.mapTwoObjectives[2], brief.messenger.curObjectives[2]);
        // While objectives remain, play goes to menu 2. Once all four are done it fades into the
        // Comics scene with comic 1, and the messenger survives the load.
        Tap(0.5f, 0.1f);
        Assert.Equal(2, ms.currentMenu);
        Done("Two", 4);
        Tap(0.5f, 0.1f);
        Host.Run(0.6f);
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentComic"));
        Assert.Equal("Comics", Application.loadedLevelName);
        Assert.True(brief.messenger && brief.messenger.curObjectives[2] == brief.mapTwoObjectives[2]);
    }

    static OuyaPerkSelect PerkSelect(int[] perkLevels, int[] streakLevels)
    {
        OuyaPerkSelect p = Make<OuyaPerkSelect>("Perks");
        p.currentLevel = Make<XPSaver>("XP");
        p.itemSpacing = 0.25f; p.audioComponent = Audio(); p.fade = Fade();
        // The description and temp share one GUIText.
        p.itemName = Make<GUIText>("Name"); p.itemDescription = p.temp = Make<GUIText>("Text");
        p.selectedBoxPerks = G(); p.selectedBoxStreaks = G();
        // The perk row and its touch area sit at y 0.7, the streak row and its touch area at y
        // 0.3.
        p.touchAreaPerks = G(0.5f, 0.7f); p.touchAreaStreaks = G(0.5f, 0.3f);
        // Row fills the data array through its out parameter, so perksData and streaksData line up
        // with the textures by index.
        p.perks = Row(perkLevels, 0.7f, out p.perksData);
        p.streaks = Row(streakLevels, 0.3f, out p.streaksData);
        return p;
    }

    static GUITexture[] Row(int[] levels, float y, out Item[] data)
    {
        data = new Item[levels.Length];
        GUITexture[] row = new GUITexture[levels.Length];
        for (int i = 0; i < levels.Length; i++)
        {
            row[i] = G(0, y);
            data[i] = new Item { id = i, name = "Item " + i, image = new Texture(), levelRequired = levels[i], lockedGUI = G() };
        }
        return row;
    }

    [Fact]
    public void J7_ArrowsPickAPerkAndStreakLockedOnesHidePlayAndPlayLoadsTheGame()
    {
        OuyaPerkSelect perks = PerkSelect(new[] { 1, 1, 1 }, new[] { 1, 2, 1 });
        PlayButton play = Gui<PlayButton>(0.5f, 0.1f);
        play.fade = perks.fade; play.backButton = new GameObject("Back");
        perks.playButton = play.gameObject;
        PerkArrow perkRight = Gui<PerkArrow>(0.9f, 0.7f), streakRight = Gui<PerkArrow>(0.9f, 0.3f), perkLeft = Gui<PerkArrow>(0.1f, 0.7f);
        perkRight.perks = streakRight.perks = perkLeft.perks = perks;
        // perkRight steps row 0 right, streakRight steps row 1 right, and perkLeft steps row 0
        // left.
        perkRight.direction = streakRight.direction = streakRight.row = 1;
        perkLeft.direction = -1;
        Host.Step(2);
        // Left from item 0 wraps to item 2.
        Tap(0.1f, 0.7f);
        Assert.Equal("Item 2", perks.itemName.text);
        // Right twice goes from 2, wrapping to 0, then to 1, saved as SelectedPerk 1. The next two
        // go 1 to 2 to 0.
        Tap(0.9f, 0.7f); Tap(0.9f, 0.7f);
        Host.Step();
        Assert.Equal("Item 1", perks.itemName.text);
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedPerk"));
        Tap(0.9f, 0.7f); Tap(0.9f, 0.7f);
        Assert.Equal(0, perks.curSelectionPerks);
        Assert.Equal("Item 0", perks.itemName.text);
        // Streak 1 needs level 2, above the profile, so it shows its lock, hides Play and leaves
        // SelectedStreak at 0.
        Tap(0.9f, 0.3f);
        Host.Step();
        Assert.True(perks.streaksData[1].lockedGUI.enabled);
        Assert.False(play.gameObject.active);
        Assert.Equal(0, PlayerPrefs.GetInt("SelectedStreak"));
        // A 100 px left drag on the streak row moves on to streak 2, which is open and gets saved.
        Touch(TouchPhase.Moved, 0.5f, 0.3f, -100);
        Host.Step();
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedStreak"));
        Tap(0.5f, 0.1f);
        Host.Run(0.6f);
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void J7_ThePadStepsWrapAtTheRowEnds()
    {
        OuyaPerkSelect perks = PerkSelect(new[] { 1, 1 }, new[] { 1, 1 });
        Host.Step(2);
        // Left from 0 wraps to 1, and right from 1 wraps to 0; each is saved one frame later.
        perks.GoLeft();
        Host.Step();
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedPerk"));
        perks.GoRight();
        Host.Step();
        Assert.Equal(0, PlayerPrefs.GetInt("SelectedPerk"));
    }

    [Theory]
    [InlineData(1, 1, true)]
    [InlineData(2, 1, false)]
    [InlineData(1, 2, false)]
    public void ItemsAboveTheProfileLevelLockAndHidePlay(int perkLevel, int streakLevel, bool shown)
    {
        // 3000 XP is profile level 0, at which items needing level 1 are open and items needing
        // level 2 are locked. A locked item in either row hides Play.
        PlayerPrefs.SetInt("XP", 3000);
        OuyaPerkSelect perks = PerkSelect(new[] { perkLevel }, new[] { streakLevel });
        perks.playButton = new GameObject("Play");
        Host.Step(2);
        Assert.Equal(0, perks.currentLevel.currentLevel);
        Assert.Equal(shown, perks.playButton.active);
        Assert.Equal(perkLevel > 1, perks.perksData[0].lockedGUI.enabled);
    }

    /// <summary>Sound at y 0.6, music at 0.4, stepped down at x 0.3 and up at 0.7.</summary>
    static OuyaOptionsSelect Options()
    {
        GameObject videoPanel = Closed("Video");
        OuyaOptionsSelect o = Make<OuyaOptionsSelect>("Options");
        o.audioComponent = Audio();
        o.selections = new[] { G(), G() };
        o.soundValueGUI = Make<GUIText>("Sound"); o.musicValueGUI = Make<GUIText>("Music");
        for (int line = 0; line < 2; line++)
            for (int d = -1; d <= 1; d += 2)
            {
                OptionsArrow a = Gui<OptionsArrow>(0.5f + 0.2f * d, 0.6f - 0.2f * line);
                a.options = o; a.direction = d; a.line = line; a.videoPanel = videoPanel;
            }
        return o;
    }

    [Fact]
    public void J8_ArrowsStepVolumesByATenthSavedShownAndFollowed()
    {
        AudioListener.volume = 1f;
        OuyaOptionsSelect options = Options();
        Make<SoundVolume>("Listener");
        MusicVolume music = Make<MusicVolume>("Music", typeof(AudioSource));
        music.theAudio = music.audio;
        music.audio.clip = new AudioClip();
        Host.Step(2);
        // One tap down on sound gives 0.9, shown as 90 and applied to AudioListener.volume. Two
        // taps on music give 0.8, which is saved and set on the music source.
        Tap(0.3f, 0.6f);
        Tap(0.3f, 0.4f);
        Tap(0.3f, 0.4f);
        Assert.Equal(0.8f, PlayerPrefs.GetFloat("Music"), 4);
        Assert.Equal("90", options.soundValueGUI.text);
        Assert.Equal(0.9f, AudioListener.volume, 4);
        Assert.Equal(0.8f, music.audio.volume, 4);
        // The music source ignores the listener volume, so its 0.8 is not scaled by the sound's
        // 0.9.
        Assert.True(music.audio.isPlaying && music.audio.ignoreListenerVolume);
    }

    [Theory]
    [InlineData(0, 0.95f, 1, 1, "100")]
    [InlineData(1, 0.05f, -1, 1, "0")]
    [InlineData(0, 0.3f, -1, 3, "0")]
    [InlineData(1, 1.5f, -1, 0, "100")]
    public void VolumesClampToZeroAndOne(int line, float start, int direction, int clicks, string shown)
    {
        // The cases: sound at 0.95 up once caps at 1; music at 0.05 down once stops at 0; sound at
        // 0.3 down three times reaches 0; music saved as 1.5 with no taps still shows 100.
        string key = line == 0 ? "Sound" : "Music";
        PlayerPrefs.SetFloat(key, start);
        OuyaOptionsSelect options = Options();
        Host.Step();
        for (int i = 0; i < clicks; i++) Tap(0.5f + 0.2f * direction, 0.6f - 0.2f * line);
        Host.Step();
        Assert.Equal(shown, (line == 0 ? options.soundValueGUI : options.musicValueGUI).text);
        // Saved values are checked only after taps, since the 1.5 case is never rewritten.
        if (clicks > 0) Assert.InRange(PlayerPrefs.GetFloat(key), 0f, 1f);
    }

    [Fact]
    public void J9_GoreToggleIsSavedAndGoreOffHidesBloodLinesAndStaticSplats()
    {
        GoreCheckbox box = Gui<GoreCheckbox>(0.5f, 0.5f);
        box.videoPanel = Closed("Video");
        EnemySplat splat = Make<EnemySplat>("Splat", typeof(MeshRenderer), typeof(AudioSource));
        splat.myRenderer = splat.renderer;
        splat.renderer.material = new Material((Shader)null);
        SplatPool pool = Make<SplatPool>("Pool");
        // There are two cached splats, kept under the pool's own transform both at rest and on
        // clean-up.
        pool.cache = 2; pool.staticSplats = true; pool.restPoint = pool.cleanUpParent = pool.transform;
        pool.splat = Host.Prefab(splat.gameObject).GetComponent<EnemySplat>();
        Host.Step();
        // The tap turns gore off: the box is on and Gore is saved as 1. A blood line made
        // afterwards deactivates, and a static splat spawn adds nothing.
        Tap(0.5f, 0.5f);
        Assert.True(box.on && PlayerPrefs.GetInt("Gore") == 1);
        EnemyBloodLine line = Make<EnemyBloodLine>("Line", typeof(MeshRenderer));
        line.myRenderer = line.renderer;
        line.renderer.material = new Material((Shader)null);
        Host.Step();
        pool.Spawn(Vector3.zero, 1, 1);
        Assert.False(line.gameObject.active);
        Assert.Empty(pool.GetComponentsInChildren(typeof(EnemySplat)));
        // A second tap turns gore back on, and the next spawn adds one splat.
        Tap(0.5f, 0.5f);
        pool.Spawn(Vector3.zero, 1, 1);
        Assert.Single(pool.GetComponentsInChildren(typeof(EnemySplat)));
    }

    /// <summary>Video rows at y 0.7, 0.5, 0.3 stepped at x 0.3 and 0.7; OK, Cancel at y 0.1; opened at y 0.9.</summary>
    static VideoOptionsManager VideoPanel()
    {
        // There are three resolutions, and the panel opens at index 1, 1280 x 720.
        Screen.resolutions = new[] { Res(800, 480), Res(1280, 720), Res(1920, 1080) };
        VideoOptionsManager v = Make<VideoOptionsManager>("Video");
        v.resolutionText = Make<GUIText>("Res"); v.distortionText = Make<GUIText>("Dist"); v.dofText = Make<GUIText>("Dof");
        for (int row = 0; row < 3; row++)
            foreach (bool right in new[] { false, true })
            {
                VideoPanelAdjust a = Gui<VideoPanelAdjust>(right ? 0.7f : 0.3f, 0.7f - 0.2f * row, v.gameObject);
                a.videoPanel = v; a.row = row; a.right = right;
            }
        Gui<VideoOKButton>(0.4f, 0.1f, v.gameObject).videoPanel = v;
        Gui<VideoCancelButton>(0.6f, 0.1f, v.gameObject).videoPanel = v;
        // The panel and its controls stay inactive until the Graphics button at y 0.9 opens them.
        v.gameObject.active = false;
        Gui<GraphicsButton>(0.5f, 0.9f).videoPanel = v.gameObject;
        return v;
    }

    [Fact]
    public void J10_VideoOptionsCycleAndOkAppliesAndSavesWhichTheGameSceneFollows()
    {
        VideoOptionsManager video = VideoPanel();
        Host.Step();
        Tap(0.5f, 0.9f);
        Host.Step();
        Assert.Equal("1280 x 720", video.resolutionText.text);
        // Right on row 0 picks 1920 x 1080 and left on row 2 changes depth of field. OK then
        // applies the resolution and saves Distortion 2 and dof 1.
        Tap(0.7f, 0.7f);
        Tap(0.3f, 0.3f);
        Tap(0.4f, 0.1f);
        Assert.Equal(1080, Screen.height);
        Assert.Equal(new[] { 2, 1 }, new[] { PlayerPrefs.GetInt("Distortion"), PlayerPrefs.GetInt("dof") });
        // The Game scene builds a camera whose MapLoader reads the saved Map and the video
        // preferences.
        Host.RegisterScene(2, "Game", () =>
        {
            GameObject cam = new GameObject("Camera");
            MapLoader loader = cam.AddComponent<MapLoader>();
            loader.cameraDOF = cam.AddComponent<DepthOfField34>();
            loader.waveScript = Closed("Waves").AddComponent<WaveManagerIPad>();
            cam.AddComponent<DepthofFieldOptions>().depthOfField = loader.cameraDOF;
            cam.AddComponent<DistortionOptions>().component = cam.AddComponent<LineRenderer>();
            cam.renderer.enabled = false;
        });
        Host.RegisterScene(5, "Forest", () => new GameObject("Forest floor"));
        // Map 2 loads the Forest scene (index 5) alongside Game. The assertions expect
        // mediumWavesStart at 3, depth of field off and the distortion renderer on.
        PlayerPrefs.SetInt("Map", 2);
        Application.LoadLevel(2);
        Host.Step();
        Assert.NotNull(GameObject.Find("Forest floor"));
        MapLoader map = GameObject.Find("Camera").GetComponent<MapLoader>();
        Assert.Equal(3, map.waveScript.mediumWavesStart);
        Assert.False(map.cameraDOF.enabled);
        Assert.True(map.renderer.enabled);
    }

    [Fact]
    public void VideoCancelRevertsWhatChangedSinceThePanelOpenedAndRowsWrap()
    {
        PlayerPrefs.SetInt("dof", 1);
        VideoOptionsManager video = VideoPanel();
        Host.Step();
        Tap(0.5f, 0.9f);
        // Three lefts from index 1 wrap through 0 and 2 back to 1, which is 1280 x 720.
        for (int i = 0; i < 3; i++) Tap(0.3f, 0.7f);
        Tap(0.7f, 0.5f);
        Tap(0.7f, 0.3f);
        // The values when the panel opened were resolution 1, distortion 1 and dof 0. Cancel
        // restores them after the later changes, leaves the width at 1280 and saves no Distortion.
        Assert.Equal(new[] { 1, 0, 1 }, new[] { video.curResolution, video.curDistortion, video.curDof });
        Tap(0.3f, 0.7f);
        Tap(0.6f, 0.1f);
        Assert.Equal(new[] { 1, 1, 0 }, new[] { video.curResolution, video.curDistortion, video.curDof });
        Assert.Equal(1280, Screen.width);
        Assert.False(PlayerPrefs.HasKey("Distortion"));
    }

    [Theory]
    [InlineData(1, 1)]
    [InlineData(2, 1)]
    [InlineData(4, 3)]
    [InlineData(5, 1)]
    public void EscapeStepsBackOncePerPressAndNotDuringTheFade(int menu, int back)
    {
        // Escape goes back from menus 1, 2 and 5 to menu 1, and from menu 4 to menu 3.
        PlayerPrefs.SetInt("StartMenu", 2);
        MenuSwitch ms = Menus(7);
        ms.currentMenu = menu;
        Host.Step();
        // Escape held for three frames steps back only once.
        Input.SetKey(KeyCode.Escape, true);
        Host.Step(3);
        Assert.Equal(back, ms.currentMenu);
        Input.SetKey(KeyCode.Escape, false);
        ms.currentMenu = menu;
        // During the white fade, an Escape press changes nothing.
        ms.whiteFade.DoFade();
        Host.Step();
        Press(KeyCode.Escape);
        Assert.Equal(menu, ms.currentMenu);
    }

    [Fact]
    public void J11_AdjustersApplyOnlyToTheirResolutionAndThePauseAreaTakesThreeQuarters()
    {
        // 480p is resolution 1, so adjusters set to 1 apply. The material adjuster keeps its
        // default and leaves the material unchanged.
        PlayerPrefs.SetString("Resolution", "480p");
        var text = Make<InGameGUITextResolutionAdjuster>("Text", typeof(GUIText), typeof(InGameFontResolutionAdjuster), typeof(InGameFontMaterialResolutionAdjuster));
        text.myResolution = 1; text.newPosition = new Vector2(5, 6);
        var font = text.GetComponent<InGameFontResolutionAdjuster>();
        font.myResolution = 1; font.newFont = new Font();
        var material = text.GetComponent<InGameFontMaterialResolutionAdjuster>();
        material.newFontMaterial = new Material((Shader)null);
        var texture = Gui<InGameGUITextureResolutionAdjuster>(0.5f, 0.5f);
        texture.myResolution = 1; texture.newPosition = new Vector2(7, 8); texture.changeScale = true; texture.newScale = new Vector2(30, 40);
        var pause = Gui<PauseAreaWidthAdjuster>(0.5f, 0.5f);
        Host.Step();
        Assert.Equal(new Vector2(5, 6), text.guiText.pixelOffset);
        Assert.Same(font.newFont, text.guiText.font);
        Assert.NotSame(material.newFontMaterial, text.guiText.material);
        Assert.Equal(new Rect(7, 8, 30, 40).ToString(), texture.guiTexture.pixelInset.ToString());
        // The pause area takes three quarters of the 1280 px width, which is 960.
        Assert.Equal(960f, pause.guiTexture.pixelInset.width);
    }

    [Fact]
    public void J12_OtherButtonsQuitSoundFadeAndLoadTheirScenes()
    {
        Gui<ExitButton>(0.1f, 0.1f);
        BuyButton buy = Gui<BuyButton>(0.3f, 0.1f);
        BuyWhiteFade fade = Make<BuyWhiteFade>("BuyFade", typeof(GUITexture));
        fade.fadeSpeed = 1;
        BasicButton basic = Gui<BasicButton>(0.5f, 0.1f);
        // The basic button sends DoFade to the buy fade, which loads level 1 within 0.6 s.
        basic.action = Action.SendMessage; basic.message = "DoFade"; basic.messageRecipient = fade.gameObject; basic.startingXPosition = -20;
        Host.Step();
        Tap(0.3f, 0.1f);
        // The buy tap plays one one-shot on the shared source.
        Assert.Equal(1, buy.audioComponent.oneShots);
        Tap(0.1f, 0.1f);
        Assert.True(Host.QuitRequested);
        Touch(TouchPhase.Began, 0.5f, 0.1f);
        // The basic button acts on a touch that begins and ends on it.
        Touch(TouchPhase.Ended, 0.5f, 0.1f);
        Host.Run(0.6f);
        Assert.Equal(1, Application.loadedLevel);
        // Continue loads Main Menu 1, and a BasicButton with a sceneName loads that scene instead.
        Gui<ContinueButton>(0.1f, 0.1f);
        Tap(0.1f, 0.1f);
        Assert.Equal("Main Menu 1", Application.loadedLevelName);
        Gui<BasicButton>(0.5f, 0.1f).sceneName = "Shop";
        Tap(0.5f, 0.1f);
        Assert.Equal("Shop", Application.loadedLevelName);
        PlayButton2 play = Gui<PlayButton2>(0.5f, 0.1f);
        play.levelIndex = 4; play.selected = play.guiTexture;
        // PlayButton2 loads its levelIndex on a touch that ends over it.
        Touch(TouchPhase.Ended, 0.5f, 0.1f);
        Assert.Equal(4, Application.loadedLevel);
        // Loading moves on to level 3 after one frame.
        Make<Loading>("Loading");
        Host.Step();
        Assert.Equal(3, Application.loadedLevel);
    }

    [Fact]
    public void J13_StripItemsSnapToTheNearestUnlockedOneAndPagesSwipe()
    {
        DragSnap strip = Gui<DragSnap>(0.5f, 0.5f);
        strip.xpData = Make<XPSaver>("XP");
        // The items sit 100 px apart at x 0, 100 and 200, and only Item2 is unlocked.
        strip.itemDistancing = 100; strip.itemData = new Items[3];
        for (int i = 0; i < 3; i++)
        {
            strip.itemData[i] = new Items { gui = G(), playerPrefsID = "Item" + i };
            strip.itemData[i].gui.pixelInset = new Rect(100 * i, 0, 10, 10);
        }
        PlayerPrefs.SetInt("Item2", 1);
        Host.Step();
        // A 120 px left drag leaves the strip nearest item 1, which is locked, so it snaps to the
        // unlocked item 2. After 2 s item 0 sits at -200.
        Touch(TouchPhase.Moved, 0.5f, 0.5f, -120);
        Touch(TouchPhase.Ended, 0.5f, 0.5f);
        Assert.Equal(2, strip.currentSelection);
        Host.Run(2f);
        Assert.Equal(-200f, strip.itemData[0].gui.pixelInset.x, 0);
        Dragger pages = Make<Dragger>("Pages");
        pages.selectionGrids = new[] { G(), G() };
        pages.stars = new[] { G().gameObject };
        pages.stars[0].guiTexture.pixelInset = new Rect(50, 0, 10, 10);
        Host.Step();
        Touch(TouchPhase.Began, 0.5f, 0.5f);
        // A 320 px right drag over a quarter of the screen turns the page. After 2 s grid 0 sits
        // at x 512, and the star, which began at 50, is at 1074, that is 1024 further on.
        Touch(TouchPhase.Moved, 0.75f, 0.5f, 320);
        Touch(TouchPhase.Ended, 0.75f, 0.5f);
        Host.Run(2f);
        Assert.Equal(512f, pages.selectionGrids[0].pixelInset.x, 0);
        Assert.Equal(1074f, pages.stars[0].guiTexture.pixelInset.x, 0);
    }
}
