/*
 * Exercises the in-game HUD: the PC and pad pause menus, the top-down camera with damage and warp
 * effects, a set of small GUI scripts that count, follow, fade, float and slide, and the tutorial
 * that pauses time. Objects come from Game.Obj and Game.Gui, input is set on the Input class, and
 * Host.Step or Host.Run advances frames before each assertion.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HudTests : HostTest
{
	static GUIText[] Texts(int n) { return Enumerable.Range(0, n).Select(i => Game.Obj<GUIText>()).ToArray(); }

	/// <summary>The PC pause menu: its buttons Continue, Retry, Options and Quit under the menu parent.</summary>
	static PauseMainPC Pause()
	{
		PauseMainPC pause = Game.Obj<PauseMainPC>("", null, typeof(AudioSource));
		pause.visualItemParent = new GameObject(); pause.audioComponent = pause.audio; pause.mainElements = Texts(4); pause.optionsElements = Texts(2);
		pause.pauseLoad = Game.Gui(); pause.crossHair = Game.Gui(); pause.cursor = Game.Gui();
		for (int i = 0; i < 4; i++)
		{
			// Button i spans y 100i to 100i + 80 at x 500 to 700, so the taps below at y 40, 140,
			// 240 and 340 land on buttons 0 to 3.
			PauseButton b = Game.Gui("Button" + i, 500, 100 * i, 200, 80).gameObject.AddComponent<PauseButton>();
			b.transform.parent = pause.visualItemParent.transform;
			// Each action is cast from the loop index, so the order of PauseAction gives each
			// button its action.
			b.action = (PauseAction)i; b.pauseMain = pause; b.audioComponent = pause.audio; b.states = Game.Tex(3);
		}
		// The menu starts hidden; opening it activates this parent.
		pause.visualItemParent.active = false;
		return pause;
	}

	[Fact]
	public void J34_PauseAreaAndEscapePauseButtonsWrapVolumesAndQuit()
	{
		PlayerPrefs.SetString("Resolution", "720p");
		PauseMainPC pause = Pause();
		CameraScript cam = Game.Obj<CameraScript>();
		// The pause area covers y 680 to 720 at the left edge, and the touch at (50, 700) falls
		// inside it.
		cam.pauseArea = Game.Gui("", 0, 680, 100, 40); cam.pauseMenu = pause.gameObject; cam.meshes = new Material[0]; cam.slowAnimatingMeshes = new Renderer[0];
		Host.Step();
		PlayerTests.Touch(50, 700);
		// Clearing the touches right away makes the touch last one frame.
		Input.SetTouches();
		Assert.True(pause.open && pause.visualItemParent.active);
		Assert.Equal(0f, Time.timeScale);
		// Escape held over two frames toggles the menu only once, closing it and restoring
		// timeScale 1. It must be released for a frame before the next press reopens the menu.
		Input.SetKey(KeyCode.Escape, true);
		Host.Step(2);
		Assert.False(pause.open || pause.visualItemParent.active);
		Assert.Equal(1f, Time.timeScale);
		Input.SetKey(KeyCode.Escape, false);
		Host.Step();
		Input.SetKey(KeyCode.Escape, true);
		Host.Step(2);
		Assert.True(pause.open);
		Input.SetKey(KeyCode.Escape, false);
		// The tap at y 240 opens Options. In that menu, the row at y 40 takes Sound to 0 and the
		// row at y 140 takes Music to 0.
		Click(new Vector3(600, 240));
		Click(new Vector3(600, 40));
		Assert.Equal(0f, PlayerPrefs.GetFloat("Sound", 1));
		Click(new Vector3(600, 140));
		Assert.Equal(0f, PlayerPrefs.GetFloat("Music", 1));
		// Escape in the options menu returns to the main menu (curMenu 0) with the pause still
		// open.
		Input.SetKey(KeyCode.Escape, true);
		Host.Step();
		Input.SetKey(KeyCode.Escape, false);
		Assert.True(pause.open && pause.curMenu == 0);
		// The taps end on Quit, which loads Main Menu 1, sets StartMenu to 1 and restores
		// timeScale to 1.
		Click(new Vector3(600, 240));
		Click(new Vector3(600, 240));
		Click(new Vector3(600, 340));
		Assert.Equal("Main Menu 1", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("StartMenu"));
		Assert.Equal(1f, Time.timeScale);
	}

	/// <summary>The pad's pause menu, opened by the Pause button.</summary>
	static PauseMain Pad()
	{
		PauseMain pad = Game.Obj<PauseMain>("", null, typeof(AudioSource));
		pad.ouyaInput = Game.Obj<OuyaController>(); pad.visualItemParent = new GameObject(); pad.audioComponent = pad.audio; pad.pauseLoad = Game.Gui();
		pad.mainElements = Texts(4); pad.optionsElements = Texts(2); pad.buttons = pad.mainElements.Select(t => Game.Gui()).ToArray(); pad.buttonStates = Game.Tex(2);
		// Holding Pause for two frames opens the pad menu once.
		Input.SetButton("Pause", true);
		Host.Step(2);
		return pad;
	}

	/// <summary>
	/// The key is down for one frame and up for one, so each call counts as a single press.
	/// </summary>
	static void Press(string key)
	{
		Input.SetKey(key, true);
		Host.Step();
		Input.SetKey(key, false);
		Host.Step();
	}

	[Fact]
	public void J34_ThePadOpensThePauseAndUpWrapsToQuit()
	{
		PauseMain pad = Pad();
		Assert.True(pad.open);
		Assert.Equal(0f, Time.timeScale);
		// Up held for three frames moves the selection only once. From row 0 it wraps to row 3,
		// which then shows state 1; if it had moved on every frame it would stand at row 1.
		Input.SetKey("up", true);
		Host.Step(3);
		Assert.Same(pad.buttonStates[1], pad.buttons[3].texture);
		// Selecting Quit loads level 1 and sets StartMenu to 1.
		Input.SetKey("p", true);
		Host.Step();
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(1, PlayerPrefs.GetInt("StartMenu"));
	}

	[Fact]
	public void J34_SelectOnThePadsOptionsRowsRunsNoMainMenuAction()
	{
		PauseMain pad = Pad();
		// Down twice reaches row 2, and select opens the options menu.
		Press("down"); Press("down"); Press("p");
		Assert.Equal(1, pad.curMenu);
		// A select in the options menu must not run the main menu's action for that row: the pause
		// stays open on menu 1 with time still stopped.
		Press("down"); Press("p");
		Assert.True(pad && pad.open && pad.curMenu == 1);
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void J35_TheCameraFollowsAndDamageAndWarpDriveTheEffects()
	{
		Game g = Game.Load();
		TopDownCamera cam = Game.Obj<TopDownCamera>();
		// The bounds run from -10 to 10 on x and from -5 to 5 on the other axis. With the player
		// moved to x 30 the camera stops at x 10, while z 2 lies inside the bounds.
		cam.player = g.p.transform; cam.cameraHeight = 20; cam.cameraBounds = new CameraBoundary { x = new[] { -10f, 10f }, y = new[] { -5f, 5f } };
		PlayerInfo info = Game.Obj<PlayerInfo>();
		info.player = g.p.transform;
		Host.Step();
		g.p.transform.position = new Vector3(30, 0, 2);
		// Damage and warp start together, and one frame later the GUI shake's energy is 2.
		g.p.SendMessage("ApplyDamage", 44f);
		g.p.StartCoroutine(g.p.Warp());
		Host.Step();
		Assert.Equal(2f, g.p.guiShake.energy, 1);
		Host.Run(1.5f);
		Assert.Equal(new Vector3(10, cam.transform.position.y, 2), cam.transform.position);
		Assert.True(cam.transform.position.y > 15);
		Assert.Equal(g.p.transform.position, info.transform.position);
		Assert.True(g.p.timeWarpGUI.enabled && g.p.vignetting.lowPassFilter.enabled && g.p.vignetting.vignetting.chromaticAberration > 10);
		// The warp and its vignetting must be over within the next 9 s.
		Host.Run(9f);
		Assert.False(g.p.warping || g.p.vignetting.vignetting.enabled);
	}

	[Fact]
	public void J36_HudPiecesCountFollowFadeFloatSlideAndTheTutorialPauses()
	{
		FPS fps = Game.Obj<FPS>("", null, typeof(GUIText));
		Crosshair cross = Game.Obj<Crosshair>();
		cross.gui = Game.Gui("", 0, 0, 32, 32);
		RedText red = Game.Obj<RedText>("", null, typeof(GUITexture));
		// The red text waits 1 s and then fades at speed 1, so by 4 s its alpha is down to 0.
		red.timeToWait = red.fadeSpeed = 1;
		FocusRick rick = Game.Obj<FocusRick>();
		rick.rickSittingBlur = Game.Gui(); rick.fadeSpeed = 1;
		SwipeGraphic swipe = Game.Obj<SwipeGraphic>("", null, typeof(GUITexture));
		Ring ring = Game.Obj<Ring>();
		FloatToRandomPosition drift = Game.Gui("", 100, 100, 10, 10).gameObject.AddComponent<FloatToRandomPosition>();
		SmoothPosition slide = Game.Obj<SmoothPosition>("", null, typeof(GUITexture));
		// The slide waits 1 s and then eases over about 0.5 s to x 0.5.
		slide.endPosition = new Vector2(0.5f, 0.5f); slide.waitTime = 1; slide.smoothTime = 0.5f;
		UIElementParents group = Game.Obj<UIElementParents>();
		group.GuiTextures = new[] { Game.Gui() }; group.allFadeOutSpeed = 1;
		MemoryUsage memory = Game.Obj<MemoryUsage>();
		Notice clear = Game.Obj<Notice>("", null, typeof(GUITexture), typeof(Animation), typeof(AudioSource), typeof(ClearImage));
		clear.audio.clip = new AudioClip { length = 9 };
		// With the mouse at (640, 360), the crosshair inset must come out at x -656 = -(640 + 32 /
		// 2) and y -376 = -(360 + 16).
		Input.mousePosition = new Vector3(640, 360);
		Host.Run(1.5f);
		// The group fades out at speed 1 over the remaining 2.5 s and deactivates.
		group.fadeOut = true;
		clear.StartCoroutine(clear.PlayAnimation());
		Host.Run(2.5f);
		Assert.Equal("60.00", fps.guiText.text);
		Assert.Equal(new Rect(-656, -376, 32, 32), cross.gui.pixelInset);
		Assert.True(red.guiTexture.color.a <= 0 && rick.rickSittingBlur.color.a < 0.5f && swipe.guiTexture.color.a < 0);
		Assert.InRange(ring.transform.localScale.x, 2.56f, 3.24f);
		// The drifting texture must stay within 10 px of its starting x of 100.
		Assert.InRange(drift.guiTexture.pixelInset.x, 90f, 110f);
		Assert.Equal(0.5f, slide.transform.position.x, 1);
		Assert.True(slide.guiTexture.enabled && !group.gameObject.active);
		Assert.True(clear.audio.isPlaying);
		// The tutorial stops time on its first frame. The first click swaps in the touch-controls
		// texture, and the second destroys the tutorial and restores timeScale 1.
		BlackboardTutorial board = Game.Obj<BlackboardTutorial>("", null, typeof(GUITexture));
		board.touchControls = new Texture();
		Host.Step();
		Assert.Equal(0f, Time.timeScale);
		Click(Vector3.zero);
		Assert.Same(board.touchControls, board.guiTexture.texture);
		Click(Vector3.zero);
		Assert.False(board);
		Assert.Equal(1f, Time.timeScale);
		Host.Run(0.5f);
		Assert.Equal("52.94", fps.guiText.text);
		// Loading a level keeps the memory counter and destroys the clear-image notice.
		Application.LoadLevel("Next");
		Host.Step();
		Assert.True(memory && !clear);
	}
}
