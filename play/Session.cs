using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Runs the game from typed keys and prints what the screen shows. A KeyCode name presses that key
/// for one frame, then the game runs one second; NAME*N does that N times; wait runs one second
/// with no key, wait*N N seconds.
/// </summary>
public class Session {
    const int framesPerSecond = 50;

    readonly TextWriter screen;
    string lastScreen = string.Empty;
    readonly Dictionary<string, string> shownMessages = new Dictionary<string, string>();

    public Session(TextWriter screen, int? seed = null) {
        this.screen = screen;
        if (seed.HasValue) {
            UnityEngine.Random.InitState(seed.Value);
        }
        Scene.Build();
        Frame();
        PrintScreen();
    }

    public void Run(string keys) {
        foreach (string word in keys.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)) {
            Step(word);
        }
    }

    /// <summary>One typed word; an unknown one is reported on stderr and skipped.</summary>
    public void Step(string word) {
        string[] parts = word.Split('*');
        int times = 1;
        KeyCode key = KeyCode.None;
        if (parts.Length > 2 || (parts.Length == 2 && (!int.TryParse(parts[1], out times) || times < 0)) ||
            (parts[0] != "wait" && (!Enum.TryParse(parts[0], out key) || key == KeyCode.None || int.TryParse(parts[0], out _)))) {
            Console.Error.WriteLine("unknown key: " + word);
            return;
        }
        for (int i = 0; i < times; i++) {
            if (key != KeyCode.None) {
                Frame(key);
            }
            for (int f = 0; f < framesPerSecond; f++) {
                Frame();
            }
            PrintScreen();
        }
    }

    void Frame(params KeyCode[] keys) {
        EngineLoop.Frame(keys);
        ShowMessage(Dialogue.S);
        ShowMessage(BattleDialog.S);
    }

    /// <summary>Prints a dialog's message the moment it shows, so that two-second messages are not missed.</summary>
    void ShowMessage(MonoBehaviour dialog) {
        string text = dialog.gameObject.activeInHierarchy ? dialog.transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text : null;
        shownMessages.TryGetValue(dialog.name, out string shown);
        if (text != shown) {
            shownMessages[dialog.name] = text;
            if (text != null) {
                screen.WriteLine(string.Format("[{0:F2}s] {1}: {2}", Time.time, dialog.name, text));
            }
        }
    }

    /// <summary>Where it changed: the player's tile, the music and every visible text, in hierarchy order.</summary>
    void PrintScreen() {
        List<string> lines = new List<string>();
        Vector3 pos = Player.S.transform.position;
        AudioSource music = BackgroundMusic.S.source;
        lines.Add(string.Format("tile ({0},{1})  music {2}{3}", Mathf.Round(pos.x), Mathf.Round(pos.y),
            music.clip == null ? "none" : music.clip.name, music.isPlaying ? string.Empty : " (paused)"));
        foreach (GameObject root in EngineLoop.roots.ToList()) {
            Texts(root, string.Empty, lines);
        }
        string now = string.Join(Environment.NewLine, lines.Select(l => "  " + l));
        if (now != lastScreen) {
            lastScreen = now;
            screen.WriteLine(string.Format("[{0:F2}s]", Time.time));
            screen.WriteLine(now);
        }
    }

    static void Texts(GameObject o, string path, List<string> lines) {
        if (!o.activeInHierarchy) {
            return;
        }
        path += o.name;
        GUIText guiText = o.GetComponent<GUIText>();
        UnityEngine.UI.Text uiText = o.GetComponent<UnityEngine.UI.Text>();
        if (guiText != null || uiText != null) {
            lines.Add(path + ": " + (guiText != null ? guiText.text : uiText.text));
        }
        foreach (Transform child in o.transform) {
            Texts(child.gameObject, path + "/", lines);
        }
    }
}
