/*
 * Drives the hub without a player. It resets the host, points saved data at a temp folder,
 * registers the HubScene builder as "Home", opens it, runs a second of frames and then prints the
 * hub's state. Next it taps a locked game through the menu and presses buy on the UnLockGame
 * object. Finally it taps an open game and prints the scene reached and the recorded analytics
 * calls.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the host's part for the hub. It opens the hub scene, runs its first frames,
/// taps one open game and one locked game, and prints what the hub shows.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Host.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "hub-example");
        // When a first argument is given, it replaces the default identifier.
        Host.Identifier = args.Length > 0 ? args[0] : "com.hub.vivo";
        Host.Language = SystemLanguage.English;
        Host.SetScreen(1080, 2340);
        Host.Scenes["Home"] = HubScene.Build;

        SceneManager.Open("Home");
        Host.Run(1f);
        Console.WriteLine("scene:    " + SceneManager.GetActiveScene().name);
        Console.WriteLine("channel:  " + popStar.Config.SharedConfig.ChannelString);
        Console.WriteLine("coins:    " + GameObject.Find("coin").GetComponent<Text>().text);
        // PlayerPrefs.GetInt gives 0 for a key never saved, so a fresh run prints zeros unless the
        // hub saved these values.
        Console.WriteLine("level:    " + PlayerPrefs.GetInt("playerlevel") + " (exp " + PlayerPrefs.GetInt("exp") + "/" + PlayerPrefs.GetInt("maxexp") + ")");
        Console.WriteLine("buttons:  " + string.Join(", ", new[] { "BthShape", "BtnDrawline", "BtnUnball", "BtnEliminate" }
            .Select(n => GameObject.Find(n).transform.Find("Text").GetComponent<Text>().text)));
        Console.WriteLine("online:   next reward in " + GameObject.Find("TimeText").GetComponent<Text>().text);

        var menu = GameObject.Find("Menu").GetComponent<ButtonEliminate>();
        menu.GoSudoku();
        // One frame passes before UnLockGame is looked up; the lookups below fail when that object
        // is absent.
        Host.Step();
        Console.WriteLine("locked:   tapped Sudoku -> " + GameObject.Find("UnLockGame").transform.Find("Text").GetComponent<Text>().text);
        GameObject.Find("UnLockGame").transform.Find("buy").GetComponent<Button>().Click();
        Console.WriteLine("unlock:   " + GameObject.Find("UnLockGame").transform.Find("Text").GetComponent<Text>().text);

        menu.GoHexShapes();
        Host.Run(0.5f);
        Console.WriteLine("open:     tapped Hexa Puzzle -> scene " + SceneManager.GetActiveScene().name);
        Console.WriteLine("analytics: " + string.Join("; ", Umeng.Analytics.Calls));
    }
}
