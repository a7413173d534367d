/*
 * Checks the launch flow. The opening logo saves the screen resolution as a preference and after
 * six seconds loads either the start comic or the main menu for that resolution. The comic viewer
 * then turns pages and fades into its destination scene. Scenes are registered with the host by
 * index and name, and each test reads Application.loadedLevelName after running time forward.
 */
using UnityEngine;
using Xunit;

public class FlowTests : HostTest
{
    [Fact]
    public void J1_SplashSavesResolutionThenLoadsComicsOnFirstLaunch()
    {
        Host.RegisterScene(1, "Comics", null);
        Screen.SetResolution(1920, 1080, true);
        // The stale StartMenu of 3 must be reset to 0 by the logo.
        PlayerPrefs.SetInt("StartMenu", 3);
        Make<OpeningLogo>("Logo");
        // Nothing loads before 6 s. The resolution is saved by 5.9 s, and by 6.1 s the start comic
        // is loaded at comic 0.
        Host.Run(5.9f);
        Assert.Equal("1080p", PlayerPrefs.GetString("Resolution"));
        Assert.Equal(0, PlayerPrefs.GetInt("StartMenu"));
        Assert.Equal("", Application.loadedLevelName);
        Host.Run(0.2f);
        Assert.Equal("Comics", Application.loadedLevelName);
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentComic"));
    }

    [Theory]
    [InlineData(800, 480, "Main Menu 480p")]
    [InlineData(1280, 800, "Main Menu 1")]
    [InlineData(2560, 1600, "Main Menu 1080p")]
    public void J1_SplashLoadsTheMenuOfTheResolutionOnceTheComicIsSeen(int width, int height, string menu)
    {
        // With the start comic seen, the screen height picks the menu: 480 gives the 480p menu,
        // 800 gives Main Menu 1 and 1600 gives the 1080p menu.
        PlayerPrefs.SetInt("SeenStartComic", 1);
        Screen.SetResolution(width, height, false);
        Make<OpeningLogo>("Logo");
        Host.Run(6.1f);
        Assert.Equal(menu, Application.loadedLevelName);
    }

    [Theory]
    [InlineData("480p", "Main Menu 480p")]
    [InlineData(null, "Main Menu 1")]
    public void J1_AnUnknownScreenSizeKeepsTheSavedResolutionElseTakes720p(string saved, string menu)
    {
        PlayerPrefs.SetInt("SeenStartComic", 1);
        if (saved != null) PlayerPrefs.SetString("Resolution", saved);
        // 1000 x 1000 matches no known size, so the saved resolution decides; with none saved,
        // 720p gives Main Menu 1.
        Screen.SetResolution(1000, 1000, false);
        Make<OpeningLogo>("Logo");
        Host.Run(6.1f);
        Assert.Equal(menu, Application.loadedLevelName);
    }

    static ComicList Viewer(int pages, int destination)
    {
        // The fade runs at speed 1 from a fully transparent start.
        WhiteFade fade = Make<WhiteFade>("Fade", typeof(GUITexture));
        fade.fadeSpeed = 1f;
        fade.guiTexture.color = new Color(1, 1, 1, 0);
        ComicList list = Make<ComicList>("Comic", typeof(GUITexture));
        list.fade = fade;
        list.comics = new[] { new Comic { pages = new Texture[pages], destination = destination } };
        for (int i = 0; i < pages; i++) list.comics[0].pages[i] = new Texture();
        return list;
    }

    [Fact]
    public void J2_ClicksTurnPagesThenTheFadeLoadsTheDestination()
    {
        Host.RegisterScene(2, "Game", null);
        PlayerPrefs.SetString("Resolution", "720p");
        ComicList list = Viewer(2, 2);
        Host.Step();
        Assert.Equal(1, PlayerPrefs.GetInt("SeenStartComic"));
        Assert.Same(list.comics[0].pages[0], list.guiTexture.texture);
        // Two clicks in a row advance only one page, leaving curPage at 1.
        Click(Vector3.zero);
        Click(Vector3.zero);
        Assert.Equal(1, list.curPage);
        // After a second, a click on the last page starts the fade instead of turning the page,
        // and Game loads within 0.6 s.
        Host.Run(1f);
        Click(Vector3.zero);
        Assert.True(list.fade.fadingIn);
        Host.Run(0.6f);
        Assert.Equal("Game", Application.loadedLevelName);
    }

    [Fact]
    public void J2_DestinationOneLoadsTheMenuOfTheResolution()
    {
        PlayerPrefs.SetInt("CurrentComic", 0);
        PlayerPrefs.SetString("Resolution", "480p");
        // Destination 1 sends the one-page comic to the menu of the saved resolution, here 480p.
        ComicList list = Viewer(1, 1);
        Host.Step();
        Click(Vector3.zero);
        Host.Run(0.6f);
        Assert.Equal("Main Menu 480p", Application.loadedLevelName);
    }
}
