using System;
using UnityEngine;
using Xunit;

public class MenuTests : HostTest
{
    /// <summary>A GUITexture element 40 px wide centred on the viewport point (x, y).</summary>
    protected static T Gui<T>(float x, float y, GameObject parent = null) where T : Component
    {
        T c = typeof(T) == typeof(GUITexture) ? Make<T>("Gui") : Make<T>(typeof(T).Name, typeof(GUITexture));
        c.transform.position = new Vector3(x, y, 0);
        c.transform.localScale = Vector3.zero;
        c.guiTexture.pixelInset = new Rect(-20, -20, 40, 40);
        if (parent != null) c.transform.parent = parent.transform;
        foreach (var f in typeof(T).GetFields())
            if (f.FieldType == typeof(AudioSource)) f.SetValue(c, Audio());
        return c;
    }

    protected static Vector3 At(float x, float y) { return new Vector3(x * Screen.width, y * Screen.height, 0); }

    static AudioSource audio;
    protected static AudioSource Audio() { return audio ? audio : (audio = new GameObject("Audio").AddComponent<AudioSource>()); }

    protected static void Touch(TouchPhase phase, Vector2 at, float dx = 0)
    {
        Input.SetTouches(new Touch { phase = phase, position = at, deltaPosition = new Vector2(dx, 0) });
        Host.Step();
        Input.SetTouches();
    }

    protected static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Host.Step();
        Input.SetKey(key, false);
        Host.Step();
    }

    protected static WhiteFade Fade()
    {
        WhiteFade fade = Make<WhiteFade>("Fade", typeof(GUITexture));
        fade.fadeSpeed = 1f;
        fade.guiTexture.color = new Color(1, 1, 1, 0);
        return fade;
    }

    protected static MenuSwitch Menus(int count)
    {
        MenuSwitch ms = Make<MenuSwitch>("Menus", typeof(GUIText));
        ms.resDisplay = ms.guiText;
        ms.audioComponent = Audio();
        ms.whiteFade = Fade();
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
        OuyaMainMenuSelect select = Make<OuyaMainMenuSelect>("Select", typeof(GUITexture));
        select.transform.parent = ms.menus[1].transform;
        select.ouyaInput = pad; select.menuSwitch = ms; select.audioComponent = Audio(); select.frameGUI = select.guiTexture;
        select.selections = new[] { Gui<GUITexture>(0, 0), Gui<GUITexture>(0, 0), Gui<GUITexture>(0, 0) };
        Host.Step();
        Assert.True(ms.menus[0].active);
        Assert.False(ms.menus[1].active);

        Touch(TouchPhase.Began, At(0.9f, 0.9f));
        Host.Step();
        Assert.Equal(1, ms.currentMenu);
        Assert.True(ms.menus[1].active && !ms.menus[0].active);

        Click(At(0.2f, 0.5f));
        Assert.Equal(3, ms.currentMenu);
        Press(KeyCode.Escape);
        Assert.Equal(1, ms.currentMenu);

        Input.mousePosition = At(0.9f, 0.9f);
        Press(KeyCode.DownArrow);
        Press(KeyCode.DownArrow);
        Assert.True(select.selections[2].enabled && !select.selections[1].enabled);
        Click(At(0.9f, 0.9f));
        Assert.Equal(6, ms.currentMenu);
        Assert.True(ms.menus[6].active && !ms.menus[1].active);
    }

    [Fact]
    public void J4_CreditsScrollAndATouchAfterOneSecondGoesBack()
    {
        MenuSwitch ms = Menus(7);
        ms.currentMenu = 6;
        AboutText text = Make<AboutText>("About", typeof(GUIText));
        text.transform.parent = ms.menus[6].transform;
        AboutMenuItemScroll scroll = Make<AboutMenuItemScroll>("Scroll");
        scroll.transform.parent = ms.menus[6].transform;
        scroll.logo = Gui<GUITexture>(0.5f, 0.5f); scroll.aboutText = text.guiText; scroll.menuSwitch = ms; scroll.audioComponent = Audio();
        scroll.logoStartY = -100; scroll.textStartY = -300; scroll.scrollSpeed = 60;
        PlayerPrefs.SetInt("StartMenu", 6);
        Host.Step(2);
        Assert.StartsWith("RED is copyright", text.guiText.text);
        Touch(TouchPhase.Began, At(0.5f, 0.5f));
        Assert.Equal(6, ms.currentMenu);
        Host.Run(1f);
        Assert.InRange(scroll.aboutText.pixelOffset.y, -241f, -237f);
        Assert.InRange(scroll.logo.pixelInset.y, -41f, -37f);
        Touch(TouchPhase.Began, At(0.5f, 0.5f));
        Assert.Equal(1, ms.currentMenu);
    }

    /// <summary>The briefing's objective lists (maps 0 and 1), on a menu that is not shown.</summary>
    protected static Objectives Briefing()
    {
        Objectives o = Make<Objectives>("Briefing");
        o.gameObject.active = false;
        for (int i = 0; i < 4; i++)
        {
            o.mapOneObjectives[i] = new Objective { prefsName = "One" + i, name = "Office " + i };
            o.mapTwoObjectives[i] = new Objective { prefsName = "Two" + i, name = "Street " + i };
        }
        return o;
    }

    protected static void Done(string map, int count)
    {
        for (int i = 0; i < 4; i++) PlayerPrefs.SetInt(map + i, i < count ? 1 : 0);
    }

    static OuyaLevelSelect MapSelect()
    {
        OuyaLevelSelect s = Make<OuyaLevelSelect>("Maps");
        s.objectives = Briefing();
        s.audioComponent = Audio();
        s.selections = new[] { Gui<GUITexture>(0.5f, 0.5f), Gui<GUITexture>(0.5f, 0.5f), Gui<GUITexture>(0.5f, 0.5f) };
        s.touchArea = Make<GUITexture>("Area");
        s.touchArea.transform.position = new Vector3(0.5f, 0.5f, 0);
        s.selectButton = new GameObject("Select");
        s.cinematicButton = new GameObject("Cinematic");
        s.streetLocked = new Texture();
        s.forestLocked = new Texture();
        return s;
    }

    [Fact]
    public void J5_ArrowsAndDragsPickAnUnlockedMapAndTheCinematicReplaysItsComic()
    {
        PlayerPrefs.SetInt("One0", 1);
        OuyaLevelSelect maps = MapSelect();
        LeveSelectArrow right = Gui<LeveSelectArrow>(0.9f, 0.1f);
        right.select = maps; right.direction = 1;
        CinematicButton cinematic = Gui<CinematicButton>(0.1f, 0.1f, maps.cinematicButton);
        Host.Step(2);
        Assert.Equal(0, PlayerPrefs.GetInt("One0"));
        Done("One", 4);
        PlayerPrefs.SetInt("SeenStreetComic", 1);
        Click(At(0.9f, 0.1f));
        Assert.Equal(1, maps.curSelection);
        Assert.Equal(1, PlayerPrefs.GetInt("Map"));
        Assert.True(maps.selectButton.active && maps.cinematicButton.active);
        Assert.Equal(670f, maps.selections[2].pixelInset.x);

        Touch(TouchPhase.Moved, At(0.5f, 0.5f), -200);
        Host.Step();
        Assert.Equal(2, maps.curSelection);
        Assert.Same(maps.forestLocked, maps.selections[2].texture);
        Assert.False(maps.selectButton.active);
        Assert.Equal(1, PlayerPrefs.GetInt("Map"));

        Touch(TouchPhase.Moved, At(0.5f, 0.5f), 200);
        Host.Step();
        Click(At(0.1f, 0.1f));
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentComic"));
        Assert.Equal(3, PlayerPrefs.GetInt("StartMenu"));
        Assert.Equal("ComicsNonStory", Application.loadedLevelName);
    }

    [Theory]
    [InlineData(1, 3, 4, false)]
    [InlineData(1, 4, 0, true)]
    [InlineData(2, 4, 3, false)]
    [InlineData(2, 0, 4, true)]
    public void MapUnlocksWhenAllFourObjectivesOfTheMapBeforeItAreDone(int map, int doneOne, int doneTwo, bool unlocked)
    {
        OuyaLevelSelect maps = MapSelect();
        Host.Step();
        Done("One", doneOne);
        Done("Two", doneTwo);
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
            brief.objectiveSpacesGUI[i] = new ObjectiveSpace
            {
                icon = Gui<GUITexture>(0, 0), completionGreen = Gui<GUITexture>(0, 0),
                title = Make<GUIText>("Title"), description = Make<GUIText>("Text"),
            };
        foreach (ObjectiveSpace space in brief.objectiveSpacesGUI) space.completionGreen.enabled = false;
        PerkSelectButton play = Gui<PerkSelectButton>(0.5f, 0.1f);
        play.menuSwitch = ms; play.objectivesMenu = brief; play.fade = brief.fade; play.backButton = new GameObject("Back");
        ObjectiveGreen green = Make<ObjectiveGreen>("Green");
        PlayerPrefs.SetInt("Map", 2);
        Host.Step(2);
        Assert.False(green.gameObject.active);

        PlayerPrefs.SetInt("Map", 1);
        Done("Two", 2);
        Host.Step();
        Assert.Equal("Street 3", brief.objectiveSpacesGUI[3].title.text);
        Assert.True(brief.objectiveSpacesGUI[1].completionGreen.enabled);
        Assert.False(brief.objectiveSpacesGUI[2].completionGreen.enabled);
        Assert.Same(brief.mapTwoObjectives[2], brief.messenger.curObjectives[2]);
        Assert.True(brief.messenger.receivedObjectives);
        Click(At(0.5f, 0.1f));
        Assert.Equal(2, ms.currentMenu);
        Assert.False(brief.fade.fadingIn);

        Done("Two", 4);
        Click(At(0.5f, 0.1f));
        Assert.True(brief.fade.fadingIn);
        Host.Run(0.6f);
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentComic"));
        Assert.Equal("Comics", Application.loadedLevelName);
    }

    /// <summary>Perk select with a row of perks and of streaks needing these profile levels.</summary>
    static OuyaPerkSelect PerkSelect(int[] perkLevels, int[] streakLevels)
    {
        OuyaPerkSelect p = Make<OuyaPerkSelect>("Perks");
        p.currentLevel = Make<XPSaver>("XP");
        p.itemSpacing = 0.25f;
        p.audioComponent = Audio();
        p.fade = Fade();
        p.itemName = Make<GUIText>("Name"); p.itemDescription = p.temp = Make<GUIText>("Text");
        p.selectedBoxPerks = Gui<GUITexture>(0, 0); p.selectedBoxStreaks = Gui<GUITexture>(0, 0);
        p.touchAreaPerks = Gui<GUITexture>(0.5f, 0.7f); p.touchAreaStreaks = Gui<GUITexture>(0.5f, 0.3f);
        p.perks = new GUITexture[perkLevels.Length]; p.perksData = new Item[perkLevels.Length];
        p.streaks = new GUITexture[streakLevels.Length]; p.streaksData = new Item[streakLevels.Length];
        for (int i = 0; i < perkLevels.Length; i++)
        {
            p.perks[i] = Gui<GUITexture>(0, 0.7f);
            p.perksData[i] = new Item { id = i, name = "Perk " + i, image = new Texture(), levelRequired = perkLevels[i], lockedGUI = Gui<GUITexture>(0, 0) };
        }
        for (int i = 0; i < streakLevels.Length; i++)
        {
            p.streaks[i] = Gui<GUITexture>(0, 0.3f);
            p.streaksData[i] = new Item { id = i, name = "Streak " + i, image = new Texture(), levelRequired = streakLevels[i], lockedGUI = Gui<GUITexture>(0, 0) };
        }
        return p;
    }

    [Fact]
    public void J7_ArrowsPickAPerkAndStreakLockedOnesHidePlayAndPlayLoadsTheGame()
    {
        OuyaPerkSelect perks = PerkSelect(new[] { 1, 1, 1 }, new[] { 1, 2, 1 });
        PlayButton play = Gui<PlayButton>(0.5f, 0.1f);
        play.fade = perks.fade; play.backButton = new GameObject("Back");
        perks.playButton = play.gameObject;
        PerkArrow perkRight = Gui<PerkArrow>(0.9f, 0.7f), streakRight = Gui<PerkArrow>(0.9f, 0.3f);
        perkRight.perks = streakRight.perks = perks;
        perkRight.direction = streakRight.direction = 1;
        streakRight.row = 1;
        Host.Step(2);
        Click(At(0.9f, 0.7f));
        Host.Step();
        Assert.Equal("Perk 1", perks.itemName.text);
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedPerk"));

        Click(At(0.9f, 0.3f));
        Host.Step();
        Assert.Equal(1, perks.curSelectionStreaks);
        Assert.True(perks.streaksData[1].lockedGUI.enabled);
        Assert.False(play.gameObject.active);
        Assert.Equal(0, PlayerPrefs.GetInt("SelectedStreak"));

        Touch(TouchPhase.Moved, At(0.5f, 0.3f), -100);
        Host.Step();
        Assert.Equal(2, perks.curSelectionStreaks);
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedStreak"));
        Assert.Same(perks.streaksData[2].image, perks.selectedBoxStreaks.texture);
        Click(At(0.5f, 0.1f));
        Host.Run(0.6f);
        Assert.Equal(2, Application.loadedLevel);
    }

    [Theory]
    [InlineData(1, 1, true)]
    [InlineData(2, 1, false)]
    [InlineData(1, 2, false)]
    public void ItemsAboveTheProfileLevelLockAndHidePlay(int perkLevel, int streakLevel, bool shown)
    {
        PlayerPrefs.SetInt("XP", 3000);
        OuyaPerkSelect perks = PerkSelect(new[] { perkLevel }, new[] { streakLevel });
        perks.playButton = new GameObject("Play");
        Host.Step(2);
        Assert.Equal(0, perks.currentLevel.currentLevel);
        Assert.Equal(shown, perks.playButton.active);
        Assert.Equal(perkLevel > 1, perks.perksData[0].lockedGUI.enabled);
        Assert.Equal(shown, PlayerPrefs.HasKey("SelectedPerk"));
    }

    static OuyaOptionsSelect Options(GameObject videoPanel)
    {
        OuyaOptionsSelect o = Make<OuyaOptionsSelect>("Options");
        o.audioComponent = Audio();
        o.selections = new[] { Gui<GUITexture>(0, 0), Gui<GUITexture>(0, 0) };
        o.soundValueGUI = Make<GUIText>("SoundText"); o.musicValueGUI = Make<GUIText>("MusicText");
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
        GameObject panel = new GameObject("Video");
        panel.active = false;
        OuyaOptionsSelect options = Options(panel);
        Make<SoundVolume>("Listener");
        MusicVolume music = Make<MusicVolume>("Music");
        music.theAudio = music.gameObject.AddComponent<AudioSource>();
        music.theAudio.clip = new AudioClip();
        Host.Step(2);
        Assert.Equal("100", options.soundValueGUI.text);
        Click(At(0.3f, 0.6f));
        Click(At(0.3f, 0.4f));
        Click(At(0.3f, 0.4f));
        Assert.Equal(0.9f, PlayerPrefs.GetFloat("Sound"), 4);
        Assert.Equal(0.8f, PlayerPrefs.GetFloat("Music"), 4);
        Assert.Equal("90", options.soundValueGUI.text);
        Assert.Equal("80", options.musicValueGUI.text);
        Assert.Equal(0.9f, AudioListener.volume, 4);
        Assert.Equal(0.8f, music.theAudio.volume, 4);
        Assert.True(music.theAudio.isPlaying && music.theAudio.ignoreListenerVolume);
    }

    [Theory]
    [InlineData(0, 0.95f, 1, 1, "100")]
    [InlineData(1, 0.05f, -1, 1, "0")]
    [InlineData(0, 0.3f, -1, 3, "0")]
    [InlineData(1, 1.5f, -1, 0, "100")]
    public void VolumesClampToZeroAndOne(int line, float start, int direction, int clicks, string shown)
    {
        PlayerPrefs.SetFloat(line == 0 ? "Sound" : "Music", start);
        GameObject panel = new GameObject("Video");
        panel.active = false;
        OuyaOptionsSelect options = Options(panel);
        Host.Step();
        for (int i = 0; i < clicks; i++) Click(At(0.5f + 0.2f * direction, 0.6f - 0.2f * line));
        Host.Step();
        Assert.Equal(shown, (line == 0 ? options.soundValueGUI : options.musicValueGUI).text);
        if (clicks > 0) Assert.InRange(PlayerPrefs.GetFloat(line == 0 ? "Sound" : "Music"), 0f, 1f);
    }

    [Fact]
    public void J9_GoreToggleIsSavedAndGoreOffHidesBloodLinesAndStaticSplats()
    {
        GameObject panel = new GameObject("Video");
        panel.active = false;
        GoreCheckbox box = Gui<GoreCheckbox>(0.5f, 0.5f);
        box.videoPanel = panel;
        box.states = new[] { new Texture(), new Texture(), new Texture() };
        EnemySplat splat = Make<EnemySplat>("Splat", typeof(MeshRenderer), typeof(AudioSource));
        splat.myRenderer = splat.renderer;
        splat.renderer.material = new Material((Shader)null);
        SplatPool pool = Make<SplatPool>("Pool");
        pool.cache = 2; pool.staticSplats = true; pool.restPoint = pool.cleanUpParent = pool.transform;
        pool.splat = Host.Prefab(splat.gameObject).GetComponent<EnemySplat>();
        Host.Step();
        Click(At(0.5f, 0.5f));
        Assert.Equal(1, PlayerPrefs.GetInt("Gore"));
        Assert.Same(box.states[2], box.guiTexture.texture);

        EnemyBloodLine line = Make<EnemyBloodLine>("Line", typeof(MeshRenderer));
        line.myRenderer = line.renderer;
        line.renderer.material = new Material((Shader)null);
        line.finalScale = new Vector3(2, 1, 2);
        line.speed = 1;
        Host.Step();
        pool.Spawn(Vector3.zero, 1, 1);
        Assert.False(line.gameObject.active);
        Assert.Empty(pool.GetComponentsInChildren(typeof(EnemySplat)));

        Click(At(0.5f, 0.5f));
        Assert.Equal(0, PlayerPrefs.GetInt("Gore"));
        pool.Spawn(Vector3.zero, 1, 1);
        Assert.Single(pool.GetComponentsInChildren(typeof(EnemySplat)));
    }

    /// <summary>The closed video panel with row arrows (x 0.3 back, 0.7 on; rows at y 0.7, 0.5, 0.3) and OK, Cancel.</summary>
    static VideoOptionsManager VideoPanel()
    {
        Screen.resolutions = new[] { new Resolution { width = 800, height = 480 }, new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 } };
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
        v.gameObject.active = false;
        Gui<GraphicsButton>(0.5f, 0.9f).videoPanel = v.gameObject;
        return v;
    }

    [Fact]
    public void J10_VideoOptionsCycleAndOkAppliesAndSavesWhichTheGameSceneFollows()
    {
        VideoOptionsManager video = VideoPanel();
        Host.Step();
        Click(At(0.5f, 0.9f));
        Assert.True(video.gameObject.active);
        Host.Step();
        Assert.Equal("1280 x 720", video.resolutionText.text);
        Assert.Equal("On", video.dofText.text);
        Click(At(0.7f, 0.7f));
        Click(At(0.3f, 0.3f));
        Click(At(0.4f, 0.1f));
        Assert.False(video.gameObject.active);
        Assert.Equal(1920, Screen.width);
        Assert.Equal(2, PlayerPrefs.GetInt("Distortion"));
        Assert.Equal(1, PlayerPrefs.GetInt("dof"));

        Host.RegisterScene(2, "Game", () =>
        {
            GameObject cam = new GameObject("Camera");
            DepthOfField34 dof = cam.AddComponent<DepthOfField34>();
            MapLoader loader = cam.AddComponent<MapLoader>();
            loader.cameraDOF = dof;
            loader.waveScript = new GameObject("Waves").AddComponent<WaveManagerIPad>();
            loader.waveScript.gameObject.active = false;
            cam.AddComponent<DepthofFieldOptions>().depthOfField = dof;
            DistortionOptions distortion = cam.AddComponent<DistortionOptions>();
            distortion.component = cam.AddComponent<LineRenderer>();
            distortion.component.enabled = false;
        });
        Host.RegisterScene(5, "Forest", () => new GameObject("Forest floor"));
        PlayerPrefs.SetInt("Map", 2);
        Application.LoadLevel(2);
        Host.Step();
        Assert.NotNull(GameObject.Find("Forest floor"));
        GameObject camera = GameObject.Find("Camera");
        Assert.Equal(3, camera.GetComponent<MapLoader>().waveScript.mediumWavesStart);
        Assert.False(camera.GetComponent<DepthOfField34>().enabled);
        Assert.True(camera.GetComponent<LineRenderer>().enabled);
    }

    [Fact]
    public void VideoCancelRevertsWhatChangedSinceThePanelOpenedAndRowsWrap()
    {
        PlayerPrefs.SetInt("dof", 1);
        VideoOptionsManager video = VideoPanel();
        Host.Step();
        Click(At(0.5f, 0.9f));
        Click(At(0.3f, 0.7f));
        Click(At(0.3f, 0.7f));
        Click(At(0.3f, 0.7f));
        Click(At(0.7f, 0.5f));
        Click(At(0.7f, 0.3f));
        Assert.Equal(new[] { 1, 0, 1 }, new[] { video.curResolution, video.curDistortion, video.curDof });
        Click(At(0.3f, 0.7f));
        Click(At(0.6f, 0.1f));
        Assert.False(video.gameObject.active);
        Assert.Equal(new[] { 1, 1, 0 }, new[] { video.curResolution, video.curDistortion, video.curDof });
        Assert.Equal(1280, Screen.width);
        Assert.False(PlayerPrefs.HasKey("Distortion"));
        Click(At(0.5f, 0.9f));
        Host.Step();
        Assert.Equal("Off", video.dofText.text);
    }

    [Theory]
    [InlineData(1, 1)]
    [InlineData(2, 1)]
    [InlineData(3, 1)]
    [InlineData(4, 3)]
    [InlineData(5, 1)]
    [InlineData(6, 1)]
    public void EscapeStepsBackOncePerPressAndNotDuringTheFade(int menu, int back)
    {
        MenuSwitch ms = Menus(7);
        ms.currentMenu = menu;
        PlayerPrefs.SetInt("StartMenu", 2);
        Host.Step();
        Input.SetKey(KeyCode.Escape, true);
        Host.Step(3);
        Assert.Equal(back, ms.currentMenu);
        Input.SetKey(KeyCode.Escape, false);
        ms.currentMenu = menu;
        ms.whiteFade.DoFade();
        Host.Step();
        Press(KeyCode.Escape);
        Assert.Equal(menu, ms.currentMenu);
    }

    [Fact]
    public void J11_AdjustersApplyOnlyToTheirResolutionAndThePauseAreaTakesThreeQuarters()
    {
        PlayerPrefs.SetString("Resolution", "480p");
        Font font = new Font();
        Material material = new Material((Shader)null);
        var text = Make<InGameGUITextResolutionAdjuster>("Text", typeof(GUIText), typeof(InGameFontResolutionAdjuster), typeof(InGameFontMaterialResolutionAdjuster));
        text.myResolution = 1; text.newPosition = new Vector2(5, 6);
        var fontAdjuster = text.GetComponent<InGameFontResolutionAdjuster>();
        fontAdjuster.myResolution = 1; fontAdjuster.newFont = font;
        text.GetComponent<InGameFontMaterialResolutionAdjuster>().newFontMaterial = material;
        var texture = Gui<InGameGUITextureResolutionAdjuster>(0.5f, 0.5f);
        texture.myResolution = 1; texture.newPosition = new Vector2(7, 8); texture.changeScale = true; texture.newScale = new Vector2(30, 40);
        var pause = Gui<PauseAreaWidthAdjuster>(0.5f, 0.5f);
        Host.Step();
        Assert.Equal(new Vector2(5, 6), text.guiText.pixelOffset);
        Assert.Same(font, text.guiText.font);
        Assert.NotSame(material, text.guiText.material);
        Assert.Equal(new Rect(7, 8, 30, 40).ToString(), texture.guiTexture.pixelInset.ToString());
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
        basic.action = Action.SendMessage; basic.message = "DoFade"; basic.messageRecipient = fade.gameObject; basic.startingXPosition = -20;
        Host.Step();
        Click(At(0.3f, 0.1f));
        Assert.Equal(1, buy.audioComponent.oneShots);
        Click(At(0.1f, 0.1f));
        Assert.True(Host.QuitRequested);
        Touch(TouchPhase.Began, At(0.5f, 0.1f));
        Touch(TouchPhase.Ended, At(0.5f, 0.1f));
        Assert.True(fade.fadingIn);
        Host.Run(0.6f);
        Assert.Equal(1, Application.loadedLevel);

        Gui<ContinueButton>(0.1f, 0.1f);
        Click(At(0.1f, 0.1f));
        Assert.Equal("Main Menu 1", Application.loadedLevelName);
        basic = Gui<BasicButton>(0.5f, 0.1f);
        basic.sceneName = "Shop";
        Click(At(0.5f, 0.1f));
        Assert.Equal("Shop", Application.loadedLevelName);
        PlayButton2 play = Gui<PlayButton2>(0.5f, 0.1f);
        play.levelIndex = 4; play.selected = play.guiTexture;
        Touch(TouchPhase.Ended, At(0.5f, 0.1f));
        Assert.Equal(4, Application.loadedLevel);
        Make<Loading>("Loading");
        Host.Step();
        Assert.Equal(3, Application.loadedLevel);
    }
}
