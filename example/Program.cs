/*
 * Drives the scene from the console. After loading, each typed line becomes a simulated touch, a
 * button or toggle press, or a run of fixed frames, and a report follows each line. Time advances
 * only through Wait, which steps the engine in 1/30 s frames. Sounds passed to EngineHost.Listener
 * pile up in Heard until Report drains them. Touches are checked against the UI first, so they
 * reach the fight only while the gameplay panel is shown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DigitalRubyShared;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part. Builds the scene, turns typed commands into touches and button
/// presses, runs frames, and prints what a player would see and hear.
/// </summary>
public static class Program
{
    public const float FrameTime = 1f / 30f;
    /// <summary>
    /// Heard is filled by the listener set in Main and emptied by each Report, so each report shows
    /// only what was heard since the previous one.
    /// </summary>
    public static List<string> Heard = new List<string>();

    public static void Main(string[] args)
    {
        // The listener is set before Load, so anything heard while the scene starts up is captured
        // for the first report.
        EngineHost.Listener = Heard.Add;
        // Without an argument, preferences go to player-prefs.txt in the working directory.
        GameScene.Load(args.Length > 0 ? args[0] : "player-prefs.txt");
        Wait(FrameTime);
        Console.WriteLine(Report(null));
        string line;
        // Input ends at end of stream or at a line that reads quit after trimming, and that line
        // is not echoed.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.WriteLine("> " + line);
            Console.WriteLine(Report(Do(line)));
        }
    }

    /// <summary>
    /// One typed command: tap, swipe left|right|up|down, click NAME, wait SECONDS. Returns what
    /// went wrong, or null.
    /// </summary>
    public static string Do(string command)
    {
        string[] words = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string verb = words.Length > 0 ? words[0] : "";
        string arg = words.Length > 1 ? words[1] : "";
        float x = Screen.width / 2f;
        float y = Screen.height / 2f;
        // Touches are refused unless the gameplay panel object is itself active, while click and
        // wait work on any panel.
        if ((verb == "tap" || verb == "swipe") && !UIGameCanvas.Instance.PanelGamePlay.gameObject.activeSelf)
        {
            return "the touch lands on the panel shown, not the fight";
        }
        if (verb == "tap")
        {
            Touch(x, y, x, y);
        }
        else if (verb == "swipe" && new[] { "left", "right", "up", "down" }.Contains(arg))
        {
            // The swipe length is half an inch in pixels. At 160 dpi that is 80, so swipe up ends
            // 80 pixels above the centre. An unknown direction falls through to the help text.
            float move = Screen.dpi / 2f;
            Touch(x, y, x + (arg == "left" ? -move : arg == "right" ? move : 0f), y + (arg == "down" ? -move : arg == "up" ? move : 0f));
        }
        else if (verb == "click" && arg != "")
        {
            Button button = Shown<Button>(arg);
            Toggle toggle = Shown<Toggle>(arg);
            // Toggles are checked first and flipped without regard to interactable, so a name that
            // matches both a button and a toggle acts as the toggle.
            if (toggle != null)
            {
                toggle.isOn = !toggle.isOn;
            }
            else if (button == null)
            {
                return "no " + arg + " on screen";
            }
            else if (!button.interactable)
            {
                return arg + " cannot be pressed now";
            }
            else
            {
                button.onClick.Invoke();
            }
            // Any accepted click is followed by one frame before the report.
            Wait(FrameTime);
        }
        else if (verb == "wait" && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            Wait(seconds);
        }
        else
        {
            return "commands: tap, swipe left|right|up|down, click NAME, wait SECONDS, quit";
        }
        return null;
    }

    /// <summary>
    /// A finger pressed at one point and lifted at another a tenth of a second later.
    /// </summary>
    static void Touch(float fromX, float fromY, float toX, float toY)
    {
        // Began and Ended are 0.1 s apart, which Wait turns into 3 frames, and one more frame
        // follows Ended before the report.
        FingersScript.Instance.ProcessTouch(TouchPhase.Began, fromX, fromY);
        Wait(0.1f);
        FingersScript.Instance.ProcessTouch(TouchPhase.Ended, toX, toY);
        Wait(FrameTime);
    }

    public static void Wait(float seconds)
    {
        // Wait rounds to whole frames and always steps at least one. For example, wait 0.5 gives
        // 15 frames, and wait 0.01 rounds to 0 and so steps 1.
        for (int i = Math.Max(1, (int)Math.Round(seconds / FrameTime)); i > 0; i--)
        {
            EngineHost.Step(FrameTime);
        }
    }

    /// <summary>
    /// The named button, toggle or other part when it is on screen.
    /// </summary>
    public static T Shown<T>(string name) where T : Component
    {
        // Without includeInactive, only objects active in the hierarchy are searched. Among
        // repeated names such as BtnBack or Label, the first in hierarchy order wins.
        return UIGameCanvas.Instance.GetComponentsInChildren<T>().FirstOrDefault(c => c.gameObject.name == name);
    }

    /// <summary>
    /// What was heard since the last report, then the screen: texts, images, buttons, toggles and
    /// sliders shown, and in a fight the fighters.
    /// </summary>
    public static string Report(string problem)
    {
        List<string> lines = Heard.Select(h => "  " + h).ToList();
        Heard.Clear();
        if (problem != null)
        {
            lines.Add("  " + problem);
        }
        List<string> shown = new List<string>();
        // Each component is checked in hierarchy order and listed as at most one of text, image,
        // button, toggle or slider. Text that is empty, and text or images with alpha at or below
        // 0.01, are left out.
        foreach (Component c in UIGameCanvas.Instance.GetComponentsInChildren<Component>())
        {
            if (c is Text text && text.text != "" && text.color.a > 0.01f)
            {
                shown.Add(text.text);
            }
            else if (c is Image image && image.color.a > 0.01f)
            {
                shown.Add("<" + (image.sprite != null ? image.sprite.name : image.gameObject.name) + ">");
            }
            else if (c is Button button)
            {
                shown.Add("[" + button.gameObject.name + (button.interactable ? "" : " (off)") + "]");
            }
            else if (c is Toggle toggle)
            {
                shown.Add("[" + toggle.gameObject.name + (toggle.isOn ? " on" : " off") + "]");
            }
            else if (c is Slider slider)
            {
                // For example, a slider at 0.456 shows as 46%.
                shown.Add(slider.gameObject.name + " " + Math.Round(slider.value * 100f) + "%");
            }
        }
        lines.Add("screen: " + string.Join("  ", shown));
        FightStage stage = GamePlayCtrl.Instance.FTStage;
        // The fight line also appears on the game-over panel, because EndFight leaves the fighters
        // in place until the next StartFight.
        if (GamePlayCtrl.Instance.IsGamePlaying || UIGameCanvas.Instance.PanelGameOver.gameObject.activeSelf)
        {
            Player player = stage.PlayerRuntime;
            lines.Add("fight " + stage.LevelNum + ": player HP " + player.HPCurr + "/" + player.HPMax + " at " + player.StandingPos.name
                + " " + player.State + (player.HasDead() ? " lying" : "") + "; enemy HP " + stage.EnemyRuntime.HPCurr + "/"
                + stage.EnemyRuntime.HPMax + "; refill " + (player.BulletFillBar.gameObject.activeSelf ? player.BulletFillBar.HPCurrent * 100 / player.BulletFillBar.HPMax + "%" : "done")
                + "; patient " + UnityEngine.Object.FindObjectOfType<Patient>().State);
        }
        return string.Join(Environment.NewLine, lines);
    }
}
