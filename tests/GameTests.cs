using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // Loads the host's scene from cleared PlayerPrefs, powers and buttons.
    static void Launch()
    {
        PlayerPrefs.DeleteAll();
        Run("power none", "release Special", "release Pause");
        Program.Load();
    }

    // Runs the host's commands and gives what they printed.
    static string Run(params string[] lines)
    {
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

    static GameObject Find(string path) => GameObject.Find(path.Split('/')[0]).transform.Find(path.Substring(path.IndexOf('/') + 1)).gameObject;

    [Fact]
    public void FirstLaunchShowsTheTutorialOnce()
    {
        Launch();
        Assert.Equal(1, PlayerPrefs.GetInt("LvlUnlocked"));
        Assert.True(Find("Main Menu/Tutorial").activeSelf);
        Assert.True(GameObject.Find("Player").GetComponent<Animator>().enabled);
        Program.Load();
        Assert.False(Find("Main Menu/Tutorial").activeSelf);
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
}
