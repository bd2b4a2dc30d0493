// The host: plays Unity's part for the game's scripts. It registers the scenes, loads MainMenu,
// then reads a player's and the host's events from standard input, running one frame after each.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        // One frame runs before any input is read, so the menu's scripts get Start and Update
        // first.
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
        // Unity saves the settings when the player quits.
        PlayerPrefs.Save();
    }

    public static void Run(string line)
    {
        // Splits on whitespace but keeps a double-quoted run as one word without its quotes: tap
        // gives [tap], and send "Main Camera" Reset gives [send, Main Camera, Reset]. An empty
        // line gives no words, so the switch falls to default.
        string[] words = Regex.Matches(line, "\"([^\"]*)\"|\\S+").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
        try
        {
            switch (words.FirstOrDefault())
            {
                case "tap":
                    // Input only holds until the Engine.Frame at the end of this method, which
                    // clears it, so a tap lasts exactly one frame.
                    Input.touch = true;
                    break;
                case "key":
                    Input.key = Enum.Parse<KeyCode>(words[1]);
                    break;
                case "send":
                    // The optional fourth word goes to the method as a string; a method without
                    // parameters is called without it.
                    Find(words[1]).SendMessage(words[2], words.Length > 3 ? words[3] : null);
                    break;
                case "touch":
                case "part":
                    // touch reports the two bodies meeting, part reports them separating.
                    Engine.Touch(Find(words[1]), Find(words[2]), words[0] == "touch");
                    break;
                case "move":
                    // Sets the world position; z is always 0.
                    Find(words[1]).transform.position = new Vector3(float.Parse(words[2]), float.Parse(words[3]), 0);
                    break;
                case "slide":
                    Find(words[1]).GetComponent<Slider>().normalizedValue = float.Parse(words[2]);
                    break;
                case "wait":
                    // Runs round(seconds / 0.02) frames in all, the last being the Frame after the
                    // switch: wait 1 gives 50, so this loop runs 49.
                    for (int i = 1; i < Math.Round(float.Parse(words[1]) / Time.deltaTime); i++)
                    {
                        Engine.Frame();
                    }
                    break;
                case "show":
                    Show();
                    break;
                default:
                    throw new ArgumentException("unknown command: " + line);
            }
        }
        catch (Exception e)
        {
            // A failed command is reported and still costs the one frame below.
            Console.WriteLine("Error: " + e.Message);
        }
        Engine.Frame();
    }

    private static GameObject Find(string name)
    {
        // Only objects active in the hierarchy are found, so an object hidden directly or under a
        // hidden parent cannot be named.
        return GameObject.Find(name) ?? throw new ArgumentException("no active object named " + name);
    }

    // The loaded scene, then each active object with what a player sees of it.
    private static void Show()
    {
        Console.WriteLine("scene " + Engine.scene);
        foreach (GameObject gameObject in UnityEngine.Object.FindObjectsOfType<GameObject>())
        {
            // A Text component takes precedence over a TMP_Text on the same object.
            string text = gameObject.GetComponent<Text>()?.text ?? gameObject.GetComponent<TMP_Text>()?.text;
            SpriteRenderer sprite = gameObject.GetComponent<SpriteRenderer>();
            Console.WriteLine(gameObject.name + " at " + gameObject.transform.position
                + (text != null ? " text \"" + text + "\"" : "")
                + (gameObject.GetComponent<Slider>() is Slider slider ? " value " + slider.normalizedValue.ToString("0.##") : "")
                + (sprite != null ? " sprite " + sprite.sprite + " colour " + sprite.color : "")
                + (gameObject.GetComponent<Camera>() is Camera camera ? " size " + camera.orthographicSize : ""));
        }
    }
}
