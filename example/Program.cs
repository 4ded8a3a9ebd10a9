/*
 * Builds an Inputs component with its scene objects, numbered sprites and clips, and audio
 * sources. It then drives that component from standard input: each line names the held keys,
 * becomes one Update call with a fixed 0.1-second deltaTime, and produces a line of visible state.
 * Start and Update are private, so Call reaches them by reflection. A scene reload requested
 * during Update makes Frame run Load again, which replaces the static game field that the tests
 * also read.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The engine's part: loads the main scene, then runs a frame for each line of keys.
public static class Program
{
    public static Inputs game;

    public static void Main()
    {
        Load();
        string line;
        // The loop ends when input runs out or when Application.Quit has set quitCalled, which an
        // "esc" line can trigger through Update.
        while (!Application.quitCalled && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Frame(line));
        }
    }

    public static void Load()
    {
        SceneManager.activeScene.name = "Main";
        // Clearing the pending scene name matters: without it, Frame would see the old request and
        // rebuild the game on every following frame.
        SceneManager.sceneToLoad = null;
        var main = new GameObject("Main");
        game = main.AddComponent<Inputs>();
        var image = new GameObject("gameImage");
        image.AddComponent<RectTransform>();
        game.gameImage = image.AddComponent<Image>();
        game.titre = new GameObject("titre");
        game.infoMove = new GameObject("infoMove");
        game.infoRestart = new GameObject("infoRestart");
        game.infoRestart.SetActive(false);
        game.journey = Named<Sprite>("journey");
        game.gameOvers = Named<Sprite>("gameOver");
        game.sounds = Named<AudioClip>("sound");
        game.win = new AudioClip { name = "win" };
        game.loose = new AudioClip { name = "loose" };
        game.soundPrefab = new GameObject("sound");
        game.soundPrefab.AddComponent<Transform>();
        game.soundPrefab.AddComponent<AudioSource>();
        game.soundTransform = new GameObject("sounds").AddComponent<Transform>();
        game.soundSource = main.AddComponent<AudioSource>();
        game.musicSource = main.AddComponent<AudioSource>();
        game.musicSource.clip = new AudioClip { name = "music" };
        game.musicSource.Play();
        game.gameOverText = main.AddComponent<Text>();
        game.gameOverText.enabled = false;
        game.texts = new[] { "text 0", "text 1", "text 2", "text 3" };
        Call("Start");
    }

    public static string Frame(string line)
    {
        var keys = line.Split(' ');
        // "left right" together gives 0, "right" alone gives 1 and "left" alone gives -1, while
        // vertical is only ever 0 or 1 because there is no down key.
        Input.horizontal = (keys.Contains("right") ? 1 : 0) - (keys.Contains("left") ? 1 : 0);
        Input.vertical = keys.Contains("up") ? 1 : 0;
        Input.keysDown = keys.Contains("esc") ? new[] { KeyCode.Escape } : new KeyCode[0];
        Time.deltaTime = 0.1f;
        Call("Update");
        if (SceneManager.sceneToLoad != null)
        {
            Load();
        }
        var shown = new[] { game.gameState.ToString(), game.gameImage.sprite?.name ?? "-" }.ToList();
        // The image's localScale.x being -1 is the only sign of mirroring that is shown, so it is
        // turned into a word here.
        shown.Add(game.gameImage.GetComponent<RectTransform>().localScale.x == -1 ? "mirrored" : "");
        shown.AddRange(new[] { game.titre, game.infoMove, game.infoRestart }.Where(o => o.activeSelf).Select(o => o.name));
        shown.Add(game.musicSource.isPlaying ? "music" : "");
        shown.Add(game.gameOverText.enabled ? "\"" + game.gameOverText.text + "\"" : "");
        // Empty entries are dropped, so a hidden text, an unmirrored image or silent music adds no
        // extra spaces to the line.
        return string.Join(" ", shown.Where(s => s != ""));
    }

    /// <summary>
    /// The range gives four objects named prefix0 to prefix3, for example journey0 to journey3,
    /// which line up with the four entries in texts.
    /// </summary>
    static T[] Named<T>(string prefix) where T : UnityEngine.Object, new() => Enumerable.Range(0, 4).Select(i => new T { name = prefix + i }).ToArray();

    static void Call(string method) => typeof(Inputs).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(game, null);
}
