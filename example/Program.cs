/*
 * Drives the game from standard input. Main checks the optional state argument, loads the scene
 * and prints the screen, then runs each line as a command and prints the screen again, until input
 * ends or a line reads "quit". Run acts on the screen shown, which Shown takes as the first active
 * object of MainProcess.gameStep: it finds controls there through Control and Find, or queues keys
 * and touches in Input, and then advances the player loop with Frames. Screen renders that same
 * screen as an indented tree of its active objects, then the three characters' animators and
 * whether the music plays.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part for the game: loads the scene, runs it 50 frames a second on the commands
/// typed on standard input, one a line, and prints the screen shown after each.
/// </summary>
public static class Program
{
    /// <summary>
    /// Frames that an input command runs, as a person takes a moment between two actions.
    /// </summary>
    const int InputFrames = 5;

    public static int Main(string[] args)
    {
        // Every StateID name but the first is accepted as a starting state.
        string[] states = Enum.GetNames(typeof(StateID))[1..];
        // An unknown name prints the accepted ones and exits with 1 before any scene is loaded.
        if (args.Length > 0 && Array.IndexOf(states, args[0]) < 0)
        {
            Console.Error.WriteLine("no state " + args[0] + "; the states are " + string.Join(", ", states));
            return 1;
        }
        // With no argument, null is passed, so Scene builds the plain MainProcess.
        Scene.Load(args.Length > 0 ? args[0] : null);
        Console.WriteLine(Screen());
        string line;
        // Spaces around "quit" are ignored, and end of input also stops the loop.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Run(line);
            Console.WriteLine(Screen());
        }
        return 0;
    }

    /// <summary>
    /// click NAME, toggle NAME, type TEXT, space, touch, drag DX, wait SECONDS.
    /// </summary>
    public static void Run(string command)
    {
        // Splits at the first space only, so "type two words" keeps "two words" whole as the
        // argument; a bare command gets an empty argument.
        string[] words = command.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : string.Empty;
        float number;
        // The result of TryParse is ignored: an argument that is not a number leaves number at 0,
        // so "wait" alone runs no frames and "drag x" moves nothing.
        float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        switch (words[0])
        {
            case "click":
                Button button = Control<Button>(arg);
                // A missing or unpressable button is skipped without a message, but the input
                // frames still run below.
                if (button != null && button.interactable)
                {
                    button.onClick.Invoke();
                }
                break;
            case "toggle":
                Toggle toggle = Control<Toggle>(arg);
                if (toggle != null && toggle.interactable)
                {
                    toggle.isOn = !toggle.isOn;
                }
                break;
            case "type":
                // Goes to the first visible input field on the screen shown, whatever its name.
                InputField field = Control<InputField>(null);
                if (field != null)
                {
                    field.text = arg;
                }
                break;
            case "space":
                Input.keysDown.Add(KeyCode.Space);
                break;
            case "touch":
                Input.touches.Add(new Touch { phase = TouchPhase.Began });
                break;
            case "drag":
                ScrollSnapRect scroll = Control<ScrollSnapRect>(null);
                if (scroll != null)
                {
                    RectTransform content = scroll.transform.Find("Content").GetComponent<RectTransform>();
                    // Shifts Content by DX and leaves the snapping to ScrollSnapRect.Update: with
                    // the 600 wide Scroll, "drag -400" puts content at x -400, and -400 / 600
                    // rounds to page 1, so it snaps to -600.
                    content.anchoredPosition = new Vector2(content.anchoredPosition.x + number, content.anchoredPosition.y);
                }
                break;
            case "wait":
                // Seconds become frames at 50 a second: "wait 1.5" runs 75 frames. It returns at
                // once, so no InputFrames are added.
                Frames((int)Math.Round(number * 50));
                return;
            default:
                // An unknown command runs no frames.
                Console.WriteLine("unknown command: " + command);
                return;
        }
        // Each of the other commands, whether or not it found its control, is followed by 5
        // frames, a tenth of a second.
        Frames(InputFrames);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            PlayerLoop.Frame();
        }
    }

    /// <summary>
    /// The screen shown: the active one of MainProcess.gameStep.
    /// </summary>
    public static GameObject Shown()
    {
        // Order of gameStep decides which screen wins if several are active; null if none is.
        return Array.Find(SimpleSingleton<MainProcess>.Instance.gameStep, step => step.activeSelf);
    }

    /// <summary>
    /// The visible control of type T on the screen shown, by name, or the first one when name is
    /// null.
    /// </summary>
    public static T Control<T>(string name) where T : Component
    {
        return Find<T>(Shown().transform, name);
    }

    static T Find<T>(Transform parent, string name) where T : Component
    {
        // Depth first in child order: each active child is tested before its own children, and an
        // inactive child hides its whole subtree. A component with the wrong name does not stop
        // the search of that child's children.
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            T found = child.GetComponent<T>();
            if (found != null && (name == null || child.name == name))
            {
                return found;
            }
            found = Find<T>(child, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// The screen's name, each visible thing on it, the characters and the music.
    /// </summary>
    public static string Screen()
    {
        StringBuilder screen = new StringBuilder("screen " + Shown().name + "\n");
        Describe(Shown().transform, "  ", screen);
        MainProcess main = SimpleSingleton<MainProcess>.Instance;
        // The state names come from ClipPlayer, which tracks them itself.
        ClipPlayer clips = GameObject.Find("Game").GetComponent<ClipPlayer>();
        screen.Append("  Rabbit " + Character(main.rabbitAnim, clips.rabbitState));
        screen.Append(" | Woman " + Character(main.womanAnim, clips.womanState));
        screen.Append(" | Leaf " + Character(main.leafAnim, null) + "\n");
        // Child 0 of SoundManager is the "BG" source that Scene adds first.
        bool music = SimpleSingleton<SoundManager>.Instance.transform.GetChild(0).GetComponent<AudioSource>().isPlaying;
        screen.Append("  music " + (music ? "playing" : "stopped"));
        return screen.ToString();
    }

    static string Character(Animator animator, string state)
    {
        // Gives, for example, "rabbit0 Idle x1": the controller's name, the state when one is
        // given, then the speed in invariant format.
        return animator.runtimeAnimatorController.name + (state == null ? "" : " " + state) + " x" + animator.speed.ToString(CultureInfo.InvariantCulture);
    }

    static void Describe(Transform parent, string indent, StringBuilder screen)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            // One line a visible object, two more spaces of indent a level down, with a tag for
            // each known component it holds; line breaks in a text become " | ".
            screen.Append(indent + child.name);
            if (child.GetComponent<Text>() != null)
                screen.Append(" text \"" + child.GetComponent<Text>().text.Replace("\n", " | ") + "\"");
            if (child.GetComponent<InputField>() != null)
                screen.Append(" field \"" + child.GetComponent<InputField>().text + "\"");
            if (child.GetComponent<Button>() != null)
                screen.Append(child.GetComponent<Button>().interactable ? " button pressable" : " button unpressable");
            if (child.GetComponent<Toggle>() != null)
                screen.Append(child.GetComponent<Toggle>().isOn ? " toggle on" : " toggle off");
            if (child.GetComponent<Image>() != null)
                screen.Append(" image " + child.GetComponent<Image>().sprite?.name);
            if (child.GetComponent<ScrollSnapRect>() != null)
                screen.Append(" page " + child.GetComponent<ScrollSnapRect>()._currentPage);
            screen.Append("\n");
            Describe(child, indent + "  ", screen);
        }
    }
}
