/*
 * Drives the host end to end with xUnit. Each test calls Launch to clear prefs, powers and held
 * buttons and rebuild the scene, then feeds commands to Program.Run through Run, which captures
 * what they print. Results are read back through the show listing (Count, Shows), GameObject.Find
 * and PlayerPrefs. The scene, prefs, powers, input and time scale all live in static fields shared
 * by every test, which is why parallel test runs are turned off for the assembly.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Frame counts run at 60 per unscaled second, so at timeScale 1 "frames 60" is one second and
/// "frames 180" is three.
/// </summary>
public class GameTests
{
    // Loads the host's scene from cleared PlayerPrefs, powers and buttons.
    static void Launch()
    {
        // DeleteAll replaces the in-memory store, so PlayerPrefs.txt is never read into a test
        // after this.
        PlayerPrefs.DeleteAll();
        // Powers and held buttons are static. Without this, a previous test's choices would carry
        // into the next one.
        Run("power none", "release Special", "release Pause");
        // Re-registers the assets and rebuilds the scene, which also drops pending coroutines and
        // any pending reload.
        Program.Load();
    }

    // Runs the host's commands and gives what they printed.
    static string Run(params string[] lines)
    {
        // Console.Out is swapped for a buffer while the commands run. Program.Run catches its own
        // errors, so the original writer is restored.
        var printed = new StringWriter();
        var console = Console.Out;
        Console.SetOut(printed);
        foreach (var line in lines)
        {
            Program.Run(line);
        }
        Console.SetOut(console);
        return printed.ToString();
    }

    // How many active objects the host's `show` lists at this path.
    static int Count(string path) => Run("show").Split(Environment.NewLine).Count(line => line == path);
    static bool Shows(string path) => Count(path) > 0;

    /// <summary>
    /// Found only while the object is active; once it is hidden or destroyed, these throw
    /// NullReferenceException.
    /// </summary>
    static Image Bar => GameObject.Find("Power Bar").GetComponent<Image>();
    static AudioSource Music => GameObject.Find("Main Camera").GetComponent<AudioSource>();
    /// <summary>
    /// Color is a struct without its own Equals, so assertions compare all four floats exactly.
    /// </summary>
    static readonly Color Red = new Color(1f, 0f, 0.47f), Green = new Color(0, 1f, 0.41f);

    [Fact]
    public void FirstLaunchShowsTheTutorialOnce()
    {
        Launch();
        Assert.Equal(1, PlayerPrefs.GetInt("LvlUnlocked"));
        Assert.True(Shows("Main Menu/Tutorial"));
        Assert.True(GameObject.Find("Player").GetComponent<Animator>().enabled);
        // A second Load keeps the in-memory prefs from the first, unlike Launch, which clears them
        // before loading.
        Program.Load();
        Assert.False(Shows("Main Menu/Tutorial"));
    }

    [Fact]
    public void SoundButtonMutesThenUnmutes()
    {
        Launch();
        Run("call GameManager Sfx");
        Assert.Equal((0f, 1), (AudioListener.volume, PlayerPrefs.GetInt("Sounds")));
        Run("call GameManager Sfx");
        Assert.Equal((1f, 0), (AudioListener.volume, PlayerPrefs.GetInt("Sounds")));
    }

    [Theory]
    [InlineData(4, "Dub1")]
    [InlineData(5, "Dub2")]
    [InlineData(12, "Dub3")]
    [InlineData(13, "Dub4")]
    public void LevelStartsWithItsTrack(int level, string track)
    {
        Launch();
        // 58 frames are about 0.967 s. The 3 more frames below reach about 1.017 s, so Spectrum is
        // checked just before and just after one second.
        Run("call GameManager StartGame " + level, "frames 58");
        Assert.Equal(level, PlayerPrefs.GetInt("LvlSelected"));
        foreach (var path in new[] { "MobileControls", "Boost/BoostFx", "GUI Settings/Power Bar", "GUI Settings/GetReady", "GUI Settings/ProgressBar", "Stuff/Boost Particles", "LvlsHolder/" + level })
        {
            Assert.True(Shows(path), path);
        }
        Assert.True(GameObject.Find("Player").GetComponent<PlayerMovement>().enabled);
        Assert.True(GameObject.Find("MusicCube(Clone)").GetComponent<Forwardpush>().enabled);
        Assert.All(new[] { "Bg_1", "ColorBG", "BgObj" }, name => Assert.True(GameObject.Find(name).GetComponent<BgCubes>().scroll));
        Assert.Equal("Out", GameObject.Find("Main Camera").GetComponent<Animator>().trigger);
        Assert.Equal(("BoostSFx", track, false, true), (Music.oneShot.name, Music.clip.name, Music.loop, Music.isPlaying));
        Assert.False(GameObject.Find("Spectrum").GetComponent<Spectrum>().enabled);
        Run("frames 3");
        Assert.True(GameObject.Find("Spectrum").GetComponent<Spectrum>().enabled);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(100)]
    public void EndlessModeCountsTheScore(int level)
    {
        Launch();
        Run("call GameManager StartGame " + level, "frames 60");
        // 60 frames are one second; the range leaves room on either side of 10 for frame timing.
        Assert.InRange(PlayerPrefs.GetInt("Score"), 9, 11);
        Assert.Contains(Music.clip.name, new[] { "Blue Groove Deluxe - BlueFoxMusic", "Dub1", "Dub2", "Dub3", "Dub4" });
        Assert.True(Music.loop && Music.isPlaying);
        Assert.True(Shows("GUI Settings/Score"));
        Assert.False(Shows("GUI Settings/ProgressBar"));
    }

    [Fact]
    public void GemsComeEveryTwoSecondsUntilGameOver()
    {
        Launch();
        // 1 + 118 = 119 frames stay under two seconds (120 frames). The 3 more below make 122 and
        // cross it.
        Run("call GameManager StartGame 0", "frames 1");
        Assert.Equal(1, PlayerPrefs.GetInt("Diamonds"));
        Run("frames 118");
        Assert.Equal(1, PlayerPrefs.GetInt("Diamonds"));
        Run("frames 3");
        Assert.Equal(2, PlayerPrefs.GetInt("Diamonds"));
        // After this, 240 frames (four seconds) must change neither count.
        Run("pref GameOver 1");
        var (diamonds, score) = (PlayerPrefs.GetInt("Diamonds"), PlayerPrefs.GetInt("Score"));
        Run("frames 240");
        Assert.Equal((diamonds, score), (PlayerPrefs.GetInt("Diamonds"), PlayerPrefs.GetInt("Score")));
    }

    [Fact]
    public void PauseTogglesOnlyDuringAGame()
    {
        Launch();
        // A press counts as GetButtonDown only in the first frame after it, so each press is
        // followed by a frame. Releasing matters because Press ignores a name that is already
        // held, so without it the next press would not register.
        Run("press Pause", "frames 1", "release Pause");
        Assert.Equal(1f, Time.timeScale);
        Run("call GameManager StartGame 0", "press Pause", "frames 1", "release Pause");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shows("GUI Settings/Pause"));
        var score = PlayerPrefs.GetInt("Score");
        // At timeScale 0 deltaTime is 0, so the clock stops and nothing scheduled comes due.
        Run("frames 60");
        Assert.Equal(score, PlayerPrefs.GetInt("Score"));
        Run("press Pause", "frames 1", "release Pause");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shows("GUI Settings/Pause"));
        Run("pref GameOver 1", "press Pause", "frames 1", "release Pause");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void GameOverClearsTheBarsAndFadesTheMusic()
    {
        Launch();
        // 1 + 29 = 30 frames, half a second after the game starts.
        Run("call GameManager StartGame 3", "frames 1", "pref GameOver 1", "frames 29");
        Assert.Null(GameObject.Find("GUI Settings").transform.Find("ProgressBar"));
        Assert.Null(GameObject.Find("GUI Settings").transform.Find("Power Bar"));
        Assert.False(Shows("MobileControls"));
        Assert.Equal(0, PlayerPrefs.GetInt("GameOverSpace"));
        Assert.InRange(Music.pitch, 0.4f, 0.6f);
        Run("frames 3");
        Assert.Equal(1, PlayerPrefs.GetInt("GameOverSpace"));
        Run("frames 30");
        // Rounded to one decimal, so values that have faded close to zero compare as 0.
        Assert.Equal((0f, 0f), (MathF.Round(Music.pitch, 1), MathF.Round(Music.volume, 1)));
    }

    [Fact]
    public void FireShootsAndRecoils()
    {
        Launch();
        Run("power Fire", "call GameManager StartGame 1", "press Special", "frames 1", "release Special");
        // Instantiate names the copy after the asset with "(Clone)" added, and the copy's
        // Rigidbody records the summed force.
        Assert.Equal(400f, GameObject.Find("Shot(Clone)").GetComponent<Rigidbody>().force.x);
        // Compared to three decimal places.
        Assert.Equal(0.68f, Bar.fillAmount, 3);
        Assert.InRange(GameObject.Find("Player").transform.position.x, -1.4f, -1.35f);
        Run("press Special", "frames 60", "release Special");
        Assert.Equal(1, Count("Shot(Clone)"));
        Assert.InRange(GameObject.Find("Player").transform.position.x, -1.1f, -1.08f);
        // The shared Image is set directly between commands to put the bar either side of the
        // level needed to fire. At 0.2 no shot appears; at 0.25 one more does.
        Bar.fillAmount = 0.2f;
        Run("press Special", "frames 1", "release Special");
        Assert.Equal(1, Count("Shot(Clone)"));
        Bar.fillAmount = 0.25f;
        Run("press Special", "frames 1", "release Special");
        Assert.Equal(2, Count("Shot(Clone)"));
    }

    [Fact]
    public void EyeNeedsAFullBar()
    {
        Launch();
        Run("power Eye", "call GameManager StartGame 1", "frames 1");
        // Exact field comparison, so these literal channel values must match exactly.
        Assert.Equal(new Color(0, 255f, 0.41f), Bar.color);
        Run("press Special", "frames 1", "release Special", "frames 1");
        Assert.Equal(5, Count("EyeClone(Clone)"));
        Assert.Equal(0f, Bar.fillAmount);
        Assert.Equal(new Color(255f, 0f, 0.47f), Bar.color);
        Bar.fillAmount = 0.94f;
        Run("press Special", "frames 1", "release Special");
        Assert.Equal(5, Count("EyeClone(Clone)"));
    }

    [Fact]
    public void SlowMoDrainsThenLocksForThreeSeconds()
    {
        Launch();
        // Special stays held across all ten frames, because GetButton is true until release.
        Run("power SlowMo", "call GameManager StartGame 1", "press Special", "frames 10");
        Assert.Equal(0.4f, Time.timeScale);
        Run("press Pause", "frames 2", "release Pause");
        Assert.Equal(0f, Time.timeScale);
        Run("press Pause", "frames 1", "release Pause");
        Assert.Equal(0.4f, Time.timeScale);
        Assert.InRange(Bar.fillAmount, 0.85f, 0.95f);
        Run("release Special", "pref GravitySwitch 1", "frames 1");
        Assert.Equal(0.4f, Time.timeScale);
        Run("pref GravitySwitch 0", "frames 1");
        Assert.Equal(1f, Time.timeScale);
        Run("press Special", "frames 97");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(new Color(255f, 0f, 0.47f), Bar.color);
        Run("press Pause", "frames 2", "release Pause");
        Assert.Equal(0f, Time.timeScale);
        Run("press Pause", "frames 1", "release Pause");
        Bar.fillAmount = 1;
        Run("frames 175");
        Assert.Equal(1f, Time.timeScale);
        Run("frames 8");
        Assert.Equal(0.4f, Time.timeScale);
        Assert.Equal(Green, Bar.color);
        Run("frames 300");
        Assert.Equal(new Color(255f, 0f, 0.47f), Bar.color);
        Assert.True(Bar.fillAmount > 0);
        // Steps one frame at a time, for at most 180 frames (three seconds), until the bar turns
        // Green. The assertion below fails only if it never does.
        for (int i = 0; i < 180 && !Bar.color.Equals(Green); i++) Run("frames 1");
        Assert.Equal(Green, Bar.color);
        Run("press Pause", "frames 2", "release Pause");
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void BeamDrainsWhileHeldThenLocks()
    {
        Launch();
        Run("power Beam", "call GameManager StartGame 1", "press Special", "frames 10");
        var beam = GameObject.Find("BeamPower");
        // True only when every part is on at once: the four BeamPower components, its Target child
        // and BeamFx's emission.
        bool BeamOn() => beam.GetComponent<AudioSource>().enabled && beam.GetComponent<LightningBolt>().enabled && beam.GetComponent<ParticleRenderer>().enabled
            && beam.GetComponent<BoxCollider>().enabled && Shows("BeamPower/Target") && GameObject.Find("BeamFx").GetComponent<ParticleSystem>().enableEmission;
        Assert.True(BeamOn());
        Assert.Equal(0.8f, Bar.fillAmount, 3);
        Run("release Special", "frames 1");
        Assert.False(BeamOn());
        Run("press Special", "frames 30");
        Assert.Equal(Red, Bar.color);
        Bar.fillAmount = 1;
        Run("frames 170");
        Assert.Equal(1f, Bar.fillAmount);
        Run("frames 15");
        Assert.True(Bar.fillAmount < 1);
        Run("frames 235");
        Assert.False(BeamOn());
    }

    [Fact]
    public void SkullShieldsWhileHeld()
    {
        Launch();
        Run("power Skull", "call GameManager StartGame 1", "press Special", "frames 10");
        // Transform.Find also finds inactive children, so the shield can be reached while hidden.
        var shield = GameObject.Find("Player").transform.Find("Shield").gameObject;
        Assert.True(shield.activeSelf);
        Assert.InRange(shield.GetComponent<SpriteRenderer>().color.a, 0.8f, 1f);
        Assert.Equal(1, PlayerPrefs.GetInt("Shield"));
        Run("release Special", "frames 10");
        Assert.Equal(0, PlayerPrefs.GetInt("Shield"));
        Assert.InRange(shield.GetComponent<SpriteRenderer>().color.a, 0f, 0.2f);
        Run("press Special", "frames 30");
        Assert.Equal(Red, Bar.color);
        Assert.Equal(0, PlayerPrefs.GetInt("Shield"));
        Run("frames 200");
        Assert.Equal(0, PlayerPrefs.GetInt("Shield"));
    }

    [Fact]
    public void UfoTakesThePowerBarInAGame()
    {
        Launch();
        // Special is pressed before any game starts, and the Ufo must stay hidden.
        Run("power Ufo", "press Special", "frames 1");
        Assert.False(Shows("Ufo"));
        Run("call GameManager StartGame 1", "frames 1");
        Assert.True(Shows("Ufo"));
        Assert.Null(GameObject.Find("GUI Settings").transform.Find("Power Bar"));
    }

    [Fact]
    public void LifeGivesTwoLives()
    {
        Launch();
        Run("call GameManager StartGame 1");
        Assert.False(Shows("GUI Settings/Power Bar/1"));
        // Launch again, so this half starts from cleared prefs and powers.
        Launch();
        Run("power Life", "call GameManager StartGame 1");
        Assert.Equal(2, PlayerPrefs.GetInt("Life"));
        Assert.True(Shows("GUI Settings/Power Bar/1") && Shows("GUI Settings/Power Bar/2"));
    }

    [Fact]
    public void TutorialPagesThenCloses()
    {
        Launch();
        Program.Load();
        bool[] Pages() => new[] { 1, 2, 3 }.Select(page => Shows("Main Menu/Tutorial/" + page)).ToArray();
        Run("call GameManager ShowTutorial");
        Assert.Equal(new[] { true, false, false }, Pages());
        Assert.True(GameObject.Find("Player").GetComponent<Animator>().enabled);
        // The object words are rejoined with spaces, so a path through Main Menu resolves.
        Run("call Main Menu/Tutorial Next");
        Assert.Equal(new[] { false, true, false }, Pages());
        Run("call Main Menu/Tutorial Next", "call Main Menu/Tutorial Next");
        Assert.False(Shows("Main Menu/Tutorial"));
    }

    [Fact]
    public void GraphicsButtonSwapsTheEffects()
    {
        Launch();
        Run("call GameManager Graphics");
        Assert.Equal((1, false, true), (PlayerPrefs.GetInt("Graphics"), Shows("CubesFx"), Shows("Cubes2DFx")));
        Run("call GameManager Graphics");
        Assert.Equal((0, true, false), (PlayerPrefs.GetInt("Graphics"), Shows("CubesFx"), Shows("Cubes2DFx")));
    }

    [Fact]
    public void HomeReloadsToTheMenu()
    {
        Launch();
        // Application.LoadLevel only marks a reload, which Engine carries out at the end of the
        // next frame. So before still holds the old manager until "frames 1" runs.
        Run("pref Restart 1", "call GameManager StartGame 0", "press Pause", "frames 1", "call GameManager Home");
        var before = GameObject.Find("GameManager");
        Run("frames 1");
        Assert.NotSame(before, GameObject.Find("GameManager"));
        Assert.False(GameObject.Find("GameManager").GetComponent<gamemanager>().GameStarted);
        Assert.True(GameObject.Find("Main Menu").GetComponent<Button>().enabled);
        Assert.Equal((0, 1f), (PlayerPrefs.GetInt("Restart"), Time.timeScale));
    }

    [Fact]
    public void RestartReplaysOrGoesToTheNextLevel()
    {
        Launch();
        Run("call GameManager StartGame 9", "frames 5");
        // Run returns the printed text, which includes the line that the stub's Advertisement.Show
        // writes.
        Assert.Contains("Advertisement shown", Run("call GameManager Restart", "frames 1"));
        Assert.True(GameObject.Find("GameManager").GetComponent<gamemanager>().GameStarted);
        Assert.False(GameObject.Find("Main Menu").GetComponent<Button>().enabled);
        Assert.Equal(9, PlayerPrefs.GetInt("LvlSelected"));
        Run("pref RestartNext 1", "call GameManager Restart", "frames 1");
        Assert.Equal((10, 0), (PlayerPrefs.GetInt("LvlSelected"), PlayerPrefs.GetInt("RestartNext")));
        Assert.True(Shows("LvlsHolder/10"));
    }

    [Fact]
    public void NoAdsAfterNo()
    {
        Launch();
        Run("call GameManager No", "call GameManager StartGame 2");
        Assert.Equal(1, PlayerPrefs.GetInt("purchase"));
        Assert.DoesNotContain("Advertisement shown", Run("call GameManager Restart", "frames 1"));
    }

    [Fact]
    public void LineFollowsTheDots()
    {
        Launch();
        // "move 1 1 2 3" moves the top object named 1 made in Build, not LvlsHolder/1, because
        // Find searches only top objects for the first name.
        Run("move 1 1 2 3", "move 2 -4 5 6", "frames 1");
        Assert.Equal(new[] { new Vector3(1, 2, 3), new Vector3(-4, 5, 6) }, GameObject.Find("Line").GetComponent<LineRenderer>().points);
        Run("move 2 7 8 9", "frames 1");
        Assert.Equal(new Vector3(7, 8, 9), GameObject.Find("Line").GetComponent<LineRenderer>().points[1]);
    }
}
