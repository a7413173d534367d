/*
 * Runs the death screen and the high-score scripts in the host against a local HighscoreServer on
 * a free loopback port. Each test builds its scene objects by hand with Make, points their URL
 * fields at the server, then drives them with Host.Step, StepUntil and Click and asserts on GUI
 * text and fields. Serve keeps the started server in a field, so Dispose shuts it down before
 * HostTest checks that no exceptions were recorded. Signed builds add requests hashed with the
 * same key Serve passes to the server, which lets tests seed rows directly over HTTP.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>The death screen and high scores (J37, J38), against the score server stand-in.</summary>
public class ScoreTests : HostTest
{
    /// <summary>
    /// Set only by Serve; tests that never start a server leave it null, hence the null-conditional
    /// call in Dispose.
    /// </summary>
    HighscoreServer server;

    public override void Dispose()
    {
        // The server is disposed before base.Dispose, so its port is released even when the base
        // assertion on Host.Exceptions throws.
        server?.Dispose();
        base.Dispose();
    }

    /// <summary>
    /// Binding to port 0 lets the OS choose an unused port; the listener is stopped at once so the
    /// number can be given to the server or left with nothing listening.
    /// </summary>
    static int FreePort()
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    static string Url(int port) { return "http://127.0.0.1:" + port + "/"; }

    string Serve(int port = 0)
    {
        if (port == 0) port = FreePort();
        server = HighscoreServer.Start(port, "mySecretKey");
        return Url(port);
    }

    /// <summary>An add request signed as the scripts sign it.</summary>
    static string Signed(string name, int score) { return "add?name=" + name + "&score=" + score + "&hash=" + Md5.Sum(name + score + "mySecretKey"); }

    static void Get(string url)
    {
        // The request is awaited synchronously so seeding is finished before the scene runs; a
        // non-success status makes GetStringAsync throw and fails the test.
        using (HttpClient c = new HttpClient()) c.GetStringAsync(url).GetAwaiter().GetResult();
    }

    /// <summary>Steps frames until the condition holds, 5 s of wall clock at most.</summary>
    static void StepUntil(Func<bool> done)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        // The loop stops as soon as the condition holds or 5 seconds pass. The final assertion
        // re-evaluates it, so a timeout fails instead of passing silently.
        while (!done() && clock.Elapsed < TimeSpan.FromSeconds(5)) { Host.Step(); System.Threading.Thread.Sleep(1); }
        Assert.True(done());
    }

    sealed class Death
    {
        /// <summary>
        /// Handles that tests read after the scene is built, filled by DeathScreen and Button.
        /// </summary>
        public NewScores hs; public SubmitButton submit, skip; public XPBarIncrease xp; public XPBar bar;
        public Continue next; public GUITexture unlocks; public GUIText youUnlocked;
    }

    static GUIText Text(string name) { return Make<GUIText>(name); }

    /// <summary>The death scene as the game holds it, its URL fields pointing at the server.</summary>
    static Death DeathScreen(string url)
    {
        // Tagged MainCamera, the tag that Unity's Camera.main looks up.
        Make<Camera>("Main Camera").gameObject.tag = "MainCamera";
        Death d = new Death();
        NewScores hs = d.hs = Make<NewScores>("HSController");
        // The add URL ends in "add?", matching the "add?name=...&score=...&hash=..." form that
        // Signed sends straight to the server.
        hs.addScoreUrl = url + "add?"; hs.moreScoresUrl = url + "scores";
        hs.highscoreUrl = url + "first"; hs.myhighscoreUrl = url + "rank?";
        hs.myScoreGUI = Text("Score"); hs.firstPlaceGUI = Text("First"); hs.postStatusGUI = Text("Status");
        hs.scoreGUINames = Text("Names"); hs.scoreGUIScores = Text("Scores"); hs.myRankGUI = Text("Rank");
        hs.submitScoreScoreDisplay = Text("Your score");
        // No rows and an empty name, so the name tests read myName purely from what was typed.
        hs.highScoreRows = new string[0]; hs.myName = "";
        hs.blackStrip = new GameObject("Black strip");
        XPSaver saver = Make<XPSaver>("XP");
        d.xp = Make<XPBarIncrease>("XPIncrease");
        d.xp.xpData = saver; d.xp.xpText = Text("XP text"); d.xp.bar = Make<GUITexture>("XP bar");
        d.bar = Make<XPBar>("Bar", typeof(GUITexture));
        d.bar.xpData = saver; d.bar.levelNumberGUI = Text("Level");
        // Buttons sit at viewport x 0.2 and 0.8, y 0.5. SubmitAt and SkipAt are those fractions
        // scaled to 1280 by 720: 0.2×1280 = 256, 0.8×1280 = 1024, 0.5×720 = 360.
        d.submit = Button(hs, d.xp, 0.2f, false);
        d.skip = Button(hs, d.xp, 0.8f, true);
        // Only the submit button is handed to NewScores; the name test reads its activeSelf to see
        // whether submitting is offered.
        hs.submitButton = d.submit.gameObject;
        d.unlocks = Make<GUITexture>("Unlocks");
        d.youUnlocked = Text("You Unlocked");
        d.next = Make<Continue>("Continue");
        d.next.ouyaController = Make<OuyaController>("Pad");
        d.next.highScores = hs;
        d.next.transferFade = Make<TransferFade>("Fade", typeof(GUITexture));
        d.next.transferFade.fadeSpeed = 1f;
        // The fade starts fully transparent, so fadingIn stays false until Continue acts, which
        // the main test checks after a click while a name is being entered.
        d.next.transferFade.guiTexture.color = new Color(0, 0, 0, 0);
        return d;
    }

    static SubmitButton Button(NewScores hs, XPBarIncrease xp, float x, bool skip)
    {
        SubmitButton b = Make<SubmitButton>(skip ? "Skip" : "Submit", typeof(GUITexture), typeof(AudioSource));
        // Parenting under blackStrip means deactivating the strip after a submit also hides both
        // buttons.
        b.transform.parent = hs.blackStrip.transform;
        b.transform.position = new Vector3(x, 0.5f, 0);
        b.transform.localScale = new Vector3(0.1f, 0.1f, 1);
        b.hs = hs; b.xpIncrease = xp; b.skip = skip; b.audioComponent = b.GetComponent<AudioSource>();
        return b;
    }

    /// <summary>
    /// Screen pixel positions; Elsewhere lies on neither button.
    /// </summary>
    static readonly Vector3 SubmitAt = new Vector3(256, 360), SkipAt = new Vector3(1024, 360), Elsewhere = new Vector3(640, 100);

    /// <summary>A run that reached the given levels and died with 500 points and 300 XP.</summary>
    static Death Die(string url, GameUnlocks[] keep, params int[] levels)
    {
        // Assigned by the deathscreen scene callback, so it stays null if that scene never loads.
        Death d = null;
        Host.RegisterScene(1, "GameScene SinglePlayer", () =>
        {
            // keep is an array because a lambda cannot capture an out or ref parameter; the caller
            // reads the unlocks object back through keep[0].
            GameUnlocks u = keep[0] = Make<GameUnlocks>("PerkUnlocks");
            // Range(2, 4) yields 2, 3, 4, 5, so there are four perks requiring levels 2 to 5.
            u.perks = Enumerable.Range(2, 4).Select(l => new Perk { image = new Texture(), levelReq = l }).ToArray();
        });
        Host.RegisterScene(2, "deathscreen", () => d = DeathScreen(url));
        Application.LoadLevel("GameScene SinglePlayer");
        Host.Step(2);
        // With levels 2, 3, 4, the first three perks qualify and the fourth (level 5) does not,
        // which is the cycle of images the first test expects.
        foreach (int level in levels) keep[0].LevelUp(level);
        keep[0].SetScore(500, 300);
        Application.LoadLevel("deathscreen");
        Host.Step(2);
        return d;
    }

    [Fact]
    public void J37_UnlocksCycleOnTheDeathScreenScoreAndXPAreHandedOnAndTheBarCounts()
    {
        GameUnlocks[] u = new GameUnlocks[1];
        Death d = Die(Serve(), u, 2, 3, 4);
        // Assert.True takes the UnityEngine.Object through its implicit bool conversion, so this
        // checks that the unlocks object still exists after the scene change.
        Assert.True(u[0]);
        Assert.Equal("SCORED 500 POINTS", d.hs.myScoreGUI.text);
        Assert.Equal("XP: 300", d.xp.xpText.text);
        Assert.Equal("LEVEL 1", d.bar.levelNumberGUI.text);
        List<Texture> shown = new List<Texture>();
        for (int i = 0; i < 280; i++)
        {
            Host.Step();
            // A texture is recorded only when it differs from the previous one, so shown lists the
            // distinct images in order over 280 frames.
            if (shown.Count == 0 || shown.Last() != d.unlocks.texture) shown.Add(d.unlocks.texture);
        }
        Texture[] images = u[0].perks.Select(p => p.image).ToArray();
        // Three unlocked images are shown, then the first again; the level-5 perk never appears.
        Assert.Equal(new[] { images[0], images[1], images[2], images[0] }, shown);
        float width = d.xp.bar.pixelInset.width;
        // Skipping ends name entry and starts the XP count: partway through, curXpIncrease lies
        // strictly between 0 and 300 and the bar is wider, and after 60 more frames the text reads
        // "XP: 0".
        Click(SkipAt);
        Assert.False(d.hs.enteringName);
        Host.Step(10);
        Assert.InRange(d.xp.curXpIncrease, 1, 299);
        Assert.True(d.xp.bar.pixelInset.width > width);
        Host.Step(60);
        Assert.Equal("XP: 0", d.xp.xpText.text);
    }

    [Fact]
    public void J37_WithoutUnlocksTheCaptionAndImageHide()
    {
        Death d = Die(Serve(), new GameUnlocks[1]);
        Host.Step();
        Assert.False(d.youUnlocked.enabled);
        Assert.False(d.unlocks.enabled);
    }

    [Fact]
    public void J38_ANameIsSubmittedTheRankAndTableShowThenContinueFadesToTheMenu()
    {
        string url = Serve();
        // ANN 900 and BOB 100 are seeded, so ANN is first and the 500 passed to DoStuff falls
        // between them, ranking #2.
        Get(url + Signed("ANN", 900));
        Get(url + Signed("BOB", 100));
        // A null builder: the menu scene only has to exist so that loadedLevelName can be checked.
        Host.RegisterScene(1, "Main Menu 1", null);
        PlayerPrefs.SetString("Resolution", "720p");
        Death d = DeathScreen(url);
        Host.Step();
        d.hs.DoStuff(500);
        StepUntil(() => d.hs.scoreGUINames.text == "ANN\nBOB\n" && d.hs.firstPlace == "ANN WITH 900");
        Assert.Equal("900\n100\n", d.hs.scoreGUIScores.text);
        Input.Type("Alice 2");
        Host.Step();
        // A click on neither button while a name is still being entered must not start the fade.
        Click(Elsewhere);
        Assert.False(d.next.transferFade.fadingIn);
        Click(SubmitAt);
        StepUntil(() => d.hs.myRankGUI.text == "Your Rank: #2");
        Assert.Equal("Submitted score successfully!", d.hs.postStatusGUI.text);
        Assert.False(d.hs.blackStrip.active);
        // After the submit, a click anywhere continues. With fadeSpeed 1, 0.6 seconds is enough to
        // reach the menu, which also sets the StartMenu pref to 1.
        Click(Elsewhere);
        Host.Run(0.6f);
        Assert.Equal("Main Menu 1", Application.loadedLevelName);
        Assert.Equal(1, PlayerPrefs.GetInt("StartMenu"));
    }

    [Theory]
    [InlineData("Al!ce_2 x", "Alce2 x", true)]
    [InlineData("ABCDEFGHIJKLMNOP", "ABCDEFGHIJKL", true)]
    [InlineData("#$%&", "", false)]
    public void J38_NameEntryKeepsLettersDigitsAndSpacesUpToTwelve(string typed, string name, bool canSubmit)
    {
        // The port has nothing listening; name filtering needs no network.
        Death d = DeathScreen(Url(FreePort()));
        Host.Step();
        Input.Type(typed);
        Host.Step();
        Assert.Equal(name, d.hs.myName);
        Assert.Equal(canSubmit, d.submit.gameObject.activeSelf);
    }

    [Fact]
    public void J38_WithoutTheServerPostingFailsAndTheTableIsRetriedUntilItAnswers()
    {
        // The scene points at this port before anything listens on it, so the first post and table
        // fetch fail.
        int port = FreePort();
        Death d = DeathScreen(Url(port));
        Host.Step();
        d.hs.DoStuff(10);
        d.hs.myName = "CY";
        d.hs.Submit();
        // The post fails and first place shows "(Error)" while name entry stays open and the names
        // text stays "Downloading Scores...".
        StepUntil(() => d.hs.postScoreResults == "There was an error posting the high score." && d.hs.firstPlace == "(Error)");
        Assert.True(d.hs.enteringName);
        Assert.Equal("Downloading Scores...", d.hs.scoreGUINames.text);
        System.Threading.Thread.Sleep(300); // the retry in flight fails before the server starts
        // The server starts on the same port with DEE 5 seeded; the scene's URLs already point
        // there, so the next table retry succeeds.
        Get(Serve(port) + Signed("DEE", 5));
        StepUntil(() => d.hs.scoreGUINames.text == "DEE\n");
        d.hs.Submit();
        // CY's 10 beats DEE's 5, so the second submit ranks 1.
        StepUntil(() => d.hs.myRank == "1");
    }

    [Fact]
    public void J38_HSControllerHSController1AndHighscoresPLUseTheSameServer()
    {
        string url = Serve();
        HighscoresPL pl = Make<HighscoresPL>("Highscores");
        // Pat 700 goes through the highscores.pl endpoint, and the test waits for "Pat|700\n" in
        // the debug log.
        pl.highscore_url = url + "highscores.pl"; pl.playName = "Pat"; pl.score = 700;
        StepUntil(() => Debug.Messages.Contains("Pat|700\n"));
        Get(url + Signed("Lee", 100));
        HSController hc = Make<HSController>("HS");
        hc.addScoreUrl = url + "add?"; hc.highscoreUrl = url + "first"; hc.moreScoresUrlNames = url + "scores";
        hc.myScoreGUI = Text("Score"); hc.firstPlaceGUI = Text("First"); hc.postStatusGUI = Text("Status");
        hc.scoreGUINames = Text("Names"); hc.scoreGUIScores = Text("Scores");
        hc.enteringName = true; hc.highScoreRows = new string[0]; hc.myName = "";
        Host.Step();
        hc.DoStuff(300);
        // Pat 700 and the seeded Lee 100 come back in score order, and HSController formats first
        // place as "1ST PLACE HOLDS Pat WITH 700".
        StepUntil(() => hc.scoreGUINames.text == "Pat\nLee\n" && hc.firstPlaceGUI.text == "1ST PLACE HOLDS Pat WITH 700");
        Input.Type("Zed");
        GUI.Click("Submit Score");
        StepUntil(() => hc.postScoreResults == "Submitted score successfully!");
        HSController1 h1 = Make<HSController1>("HS1");
        h1.addScoreUrl = url + "add?"; h1.highscoreUrl = url + "first";
        Host.Step();
        // Kim's 900 outranks Pat's 700, so first place changes to Kim. By now four adds have
        // reached the server (Pat, Lee, Zed, Kim), and MyID is expected to equal that count.
        h1.StartCoroutine(h1.postScore("Kim", 900));
        StepUntil(() => h1.firstPlace == "Kim WITH 900");
        Assert.Equal(4, PlayerPrefs.GetInt("MyID"));
    }
}
