using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh run of the program: the game's statics as at start, no objects,
/// empty PlayerPrefs in a file of its own, a seeded Random and the scenes as the example builds
/// them. A test fails if a script threw.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

    /// <summary>The game's static fields as the program starts with them.</summary>
    static readonly (FieldInfo, object)[] Statics = typeof(GameSceneManage).Assembly.GetTypes()
        .Where(t => !t.IsGenericTypeDefinition)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .Select(f => (f, f.GetValue(null))).ToArray();

    protected GameTest()
    {
        foreach (var (field, value) in Statics)
            field.SetValue(null, value is IList list ? Activator.CreateInstance(list.GetType()) : value);
        Host.Reset();
        Host.Print = _ => { };
        PlayerPrefs.FilePath = prefs;
        UnityEngine.Random.InitState(1);
        Scenes.Register();
    }

    public void Dispose()
    {
        File.Delete(prefs);
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands) Program.Run(command);
    }

    protected static void Load(string scene)
    {
        Host.LoadScene(scene);
        Host.Frame();
    }

    /// <summary>Opens a game from the hall, as its button does.</summary>
    protected static void FromHall(string button)
    {
        Load("HallScene");
        Run("click " + button, "wait 0.1");
    }

    protected static GameObject Find(string name) => Host.Objects.First(o => o.name == name);
    protected static T Find<T>(string name) => Find(name).GetComponent<T>();
    protected static string TextOf(string name) => Find<Text>(name).text;
    protected static bool Shown(string name) => Host.Objects.Any(o => o.name == name && o.activeInHierarchy);
    protected static int Count(string call) => AndroidJavaObject.Calls.Count(c => c == call);
}

public static class Frames
{
    /// <summary>Runs frames until the condition holds, at most the given game time.</summary>
    public static void Until(Func<bool> condition, float seconds = 30f)
    {
        for (int i = 0; i < seconds / Time.deltaTime && !condition(); i++) Host.Frame();
        Assert.True(condition(), "the game never got there");
    }
}
