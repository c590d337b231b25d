/*
 * Drives the game from text. The constructor registers the scenes, boots the menu and runs its
 * first frame, and each Execute turns one command into a stub input, a button press or a printout
 * before running frames. Keys and buttons pressed into Input last only the next frame, because
 * RunFrame clears them at its end, while axes and the mouse position stay until changed. Execute
 * returns false once Application.Quit has raised isQuitting, and runs no further frames after
 * that.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: loads the menu scene, then runs one command a line, each followed by one
/// frame (wait runs its frames), and prints what the screen shows on `show`.
/// </summary>
public sealed class Session
{
    private readonly TextWriter _out;

    public Session(TextWriter output)
    {
        _out = output;
        Scenes.Register();
        Engine.Boot(0);
        // The menu's first frame has run by the time a player can press anything.
        Engine.RunFrame();
    }

    /// <summary>Runs one command; false once the game has quit.</summary>
    public bool Execute(string line)
    {
        // An empty line gives no words, so FirstOrDefault is null and the default branch prints
        // unknown command; one frame still runs.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        switch (words.FirstOrDefault())
        {
            case "button":
                // A missing Button or an object that is not found makes this do nothing. A command
                // with no second word throws IndexOutOfRangeException.
                Find(words[1])?.GetComponent<Button>()?.onClick.Invoke();
                break;
            case "click":
            case "rclick":
                GameObject target = Find(words[1]);
                if (target != null)
                {
                    Input.mousePosition = Camera.main.WorldToScreenPoint(target.transform.position);
                    // "click" presses button 0 and "rclick" presses button 1.
                    Input.PressMouseButton(words[0] == "click" ? 0 : 1);
                }
                break;
            case "key":
                // A digit becomes Alpha plus the digit and a letter is upper-cased, so "key 3"
                // gives Alpha3 and "key b" gives B. A name KeyCode lacks, such as "key 7", makes
                // Enum.Parse throw.
                Input.PressKey(Enum.Parse<KeyCode>(char.IsDigit(words[1][0]) ? "Alpha" + words[1] : words[1].ToUpperInvariant()));
                break;
            case "axis":
                // Axes stay held across frames until set again, so "axis 0 0" releases them.
                Input.SetAxis(PersonalCamera.horizontalAxis, Number(words[1]));
                Input.SetAxis(PersonalCamera.verticalAxis, Number(words[2]));
                break;
            case "mouse":
                Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
                break;
            case "wait":
                // "wait 1" gives 1 / 0.02 = 50 frames, and "wait 0" runs no frame at all.
                frames = (int)Math.Round(Number(words[1]) / Engine.FrameSeconds);
                break;
            case "export":
                new GameObject("NodeExporter").AddComponent<NodeExporter>();
                break;
            case "show":
                // show prints before this command's frame runs, so it reports the state the
                // previous command left.
                Show();
                break;
            default:
                _out.WriteLine($"unknown command: {line}");
                break;
        }
        for (int i = 0; i < frames && !Application.isQuitting; i++)
        {
            Engine.RunFrame();
        }
        return !Application.isQuitting;
    }

    private GameObject Find(string name)
    {
        GameObject found = GameObject.Find(name);
        if (found == null)
        {
            _out.WriteLine($"no object named {name}");
        }
        return found;
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same whatever the machine's locale.
    /// </summary>
    private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    private void Show()
    {
        foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            _out.WriteLine($"{text.name,-14} {text.text}");
        }
        if (Engine.sceneIndex == 0)
        {
            var swap = UnityEngine.Object.FindObjectOfType<SwapClr>();
            _out.WriteLine($"model          rotation {swap.transform.eulerAngles}");
            _out.WriteLine($"sparkle        gravity {swap.sparkle.gravityModifier:0.00}");
            // First throws if all three variants are inactive.
            GameObject shown = new[] { swap.neutral, swap.red, swap.blue }.First(v => v.activeSelf);
            _out.WriteLine($"variant        {shown.name}");
            string played = string.Join(" ", new (string, bool)[]
            {
                ("smoke", swap.smoke.isPlaying), ("sparkle", swap.sparkle.isPlaying), ("morse", swap.morse.isPlaying), ("capture", swap.capture.isPlaying),
            }.Where(p => p.Item2).Select(p => p.Item1));
            _out.WriteLine($"played         {(played.Length > 0 ? played : "nothing")}");
            return;
        }
        // Nodes whose collider is disabled are left out of the listing.
        foreach (var node in UnityEngine.Object.FindObjectsOfType<Node>().Where(n => n.GetComponent<Collider>().enabled))
        {
            _out.WriteLine($"{node.name,-14} {node.Status,-8} {node.value,5}  {Describe(node.GetColor())}");
        }
        _out.WriteLine($"camera         {Camera.main.transform.position}");
    }

    /// <summary>Names a colour; one on its way to or from white is the pale form of its hue.</summary>
    private static string Describe(Color c)
    {
        foreach (var (name, named) in new[] { ("white", Color.white), ("blue", Color.blue), ("red", Color.red), ("yellow", Color.yellow) })
        {
            // The check sums the channel differences, so only near-exact matches count, and white
            // is tried first.
            if (Math.Abs(c.r - named.r) + Math.Abs(c.g - named.g) + Math.Abs(c.b - named.b) < 0.01f)
            {
                return name;
            }
        }
        // For example, (0.5, 0.5, 1) gives pale blue, (1, 1, 0.5) gives pale yellow, and (1, 0.5,
        // 0.5) falls through to pale red because b equals g.
        return c.b > c.r ? "pale blue" : c.b < c.g ? "pale yellow" : "pale red";
    }
}
