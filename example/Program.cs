/*
 * The start: it does the engine's part for the scenes (Scenes.cs builds their objects), runs frames
 * and takes typed commands, one a line:
 *   click NAME      the pointer over that UI object: its onClick and IPointerClickHandler
 *   press / move X Y / release   a touch on the game area
 *   key escape      the phone's back key
 *   wait SECONDS    let the game run
 *   show            the scene, the stack and the ball, the active texts, pictures and buttons,
 *                   the music that plays or sound off
 *   prefs           the saved PlayerPrefs
 * What the game logs prints as it happens.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Host.LoadScene("SplashScene");
        Host.Wait(1f);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
        PlayerPrefs.Save();
    }

    public static void Run(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words[0])
        {
            case "click":
                string name = string.Join(" ", words.Skip(1));
                GameObject target = Host.Objects.FirstOrDefault(o => o.name == name && Visible(o)
                    && (o.GetComponent<Button>() != null || o.GetComponent<IPointerClickHandler>() != null));
                if (target == null) Console.WriteLine("no button " + name);
                else Host.Click(target);
                break;
            case "press": Host.Press(); break;
            case "release": Host.Release(); break;
            case "move": Host.Move(Number(1), Number(2)); break;
            case "key": Host.Key(Enum.Parse<KeyCode>(words[1], true)); break;
            case "wait": Host.Wait(Number(1)); break;
            case "show": Show(); break;
            case "prefs":
                foreach (string pref in PlayerPrefs.All) Console.WriteLine(pref);
                break;
            default: Console.WriteLine("commands: click NAME, press, move X Y, release, key escape, wait SECONDS, show, prefs"); break;
        }
    }

    /// <summary>Active, and not under a hidden CanvasGroup.</summary>
    static bool Visible(GameObject go)
    {
        for (Transform t = go.transform; t != null; t = t.parent)
            if (t.GetComponent<CanvasGroup>() is CanvasGroup group && !group.blocksRaycasts) return false;
        return go.activeInHierarchy;
    }

    static void Show()
    {
        Console.WriteLine("scene: " + Host.SceneName);
        // What the screen shows of the game area: the stack's skin and falling pieces, the stacking
        // block over the top of the stack, and the music ball with the blocks ahead of it.
        GameObject player = GameObject.FindGameObjectWithTag("Player"), cubes = GameObject.FindGameObjectWithTag("CubeList");
        if (cubes != null)
        {
            Transform top = cubes.transform.childCount > 0 ? cubes.transform.GetChild(cubes.transform.childCount - 1) : cubes.transform;
            Texture skin = cubes.GetComponent<Renderer>().material.mainTexture;
            Console.WriteLine((player != null ? $"block at {player.transform.position}, size {player.transform.localScale}; " : "")
                + $"top at {top.position}, size {top.lossyScale}; texture {(skin != null ? skin.name : "none")}; "
                + $"{Host.Objects.Single(o => o.GetComponent<Waste>() != null).transform.childCount} pieces falling");
        }
        foreach (MusicBall.BallManage ball in Host.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<MusicBall.BallManage>()).Where(b => b != null))
        {
            Console.WriteLine($"{ball.name} at {ball.transform.position}; next blocks at " + string.Join(" ", Host.Objects
                .Where(o => o.activeInHierarchy).Select(o => o.GetComponent<MusicBall.BlockManage>())
                .Where(b => b != null && b.index > MusicBall.BallManage.blockIndex).OrderBy(b => b.index).Take(3).Select(b => b.transform.position)));
        }
        if (AudioListener.volume == 0) Console.WriteLine("sound off");
        foreach (GameObject go in Host.Objects.Where(Visible))
        {
            if (go.GetComponent<Text>() is Text text) Console.WriteLine($"text {go.name}: {text.text}");
            if (go.GetComponent<Image>() is Image image && image.sprite != null) Console.WriteLine($"image {go.name}: {image.sprite.name}");
            if (go.GetComponent<Button>() == null && go.GetComponent<IPointerClickHandler>() != null) Console.WriteLine("button " + go.name);
            if (go.GetComponent<Button>() is Button button)
            {
                // The marks a button shows, such as a store item's price or selection.
                string marks = string.Join(", ", go.transform.Cast<Transform>().Select(t => t.gameObject)
                    .Where(c => c.activeSelf && c.GetComponent<Button>() == null && c.GetComponent<Text>() == null).Select(c => c.name));
                Console.WriteLine($"button {go.name}{(button.interactable ? "" : " (off)")}{(marks == "" ? "" : " [" + marks + "]")}");
            }
            if (go.GetComponent<AudioSource>() is AudioSource audio && audio.isPlaying && audio.volume > 0 && AudioListener.volume > 0)
                Console.WriteLine("playing: " + (audio.clip != null ? audio.clip.name : go.name));
        }
    }
}
