using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Brings the stand-in and the game's static state back to a new install.</summary>
static class Game
{
    public static void Reset()
    {
        Host.Reset();
        popStar.Config.SharedConfig = new popStar.Config();
        Hexa_Puzzle.FirstSceneController.started = false;
        ButtonOnline.times = new TimeSpan(0, 5, 0);
        ButtonEliminate.gameMode = 0;
        // A panel or menu left open when a test ends never unsubscribed: drop its static subscriptions
        // (the game enters Push Squares once a run, so its menu never needs to).
        foreach (var f in typeof(PushSquares.MenuEvents).GetFields(BindingFlags.Static | BindingFlags.Public))
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
        typeof(Sudoku.GridItem).GetField("GridItemOnClick", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        typeof(Sudoku.CandidateNumberItem).GetField("CandidateNumberItemOnClick", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
    }

    /// <summary>A fresh install opening the hub scene and running its first frame.</summary>
    public static void OpenHub(string identifier = "com.hub.game", SystemLanguage language = SystemLanguage.ChineseSimplified, Action saved = null)
    {
        Reset();
        Host.Identifier = identifier;
        Host.Language = language;
        saved?.Invoke();
        Host.Scenes["Home"] = HubScene.Build;
        SceneManager.Open("Home");
        Host.Step();
    }

    public static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

    public static GameObject Child(GameObject parent, string name, params Type[] types)
    {
        var go = new GameObject(name, types);
        go.transform.SetParent(parent.transform, false);
        return go;
    }
}
