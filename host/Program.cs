// The start: does the engine's part (scene 0 and the frame loop) and takes the player's typed
// commands, one a line, until input ends or the game quits.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scene0.Register();
        SceneManager.LoadScene(0);
        Console.Write(Commands.Help);
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            try
            {
                Console.Write(Commands.Run(line));
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
        // The engine writes the save when the application ends.
        PlayerPrefs.Save();
    }
}

public static class Commands
{
    public const string Help = "commands: click NAME | shoot SECONDS | wait SECONDS | escape | screen\n";

    public static string Run(string line)
    {
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        bool number = float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) && seconds >= 0;
        switch (words.Length > 0 ? words[0] : "")
        {
            case "click":
                return Click(arg) ? "" : "no active, usable button " + arg + "\n";
            case "shoot" when number:
                Shoot(seconds);
                return "";
            case "wait" when number:
                PlayerLoop.Run(seconds);
                return "";
            case "escape":
                Input.Press(KeyCode.Escape);
                PlayerLoop.Frame();
                return "";
            case "screen":
                return Screen();
            default:
                return Help;
        }
    }

    /// <summary>Clicks the active, interactable button object of that name, then runs one frame.</summary>
    public static bool Click(string name)
    {
        Button button = GameObject.Find(name)?.GetComponent<Button>();
        if (button == null || !button.interactable) return false;
        button.onClick.Invoke();
        PlayerLoop.Frame();
        return true;
    }

    /// <summary>Presses the shoot button as its pointer-down trigger does, holds it, releases it.</summary>
    public static void Shoot(float seconds)
    {
        PlayerController player = Singleton<PlayerController>.Instance;
        if (player == null) return;
        player.StartPower();
        PlayerLoop.Run(seconds);
        player.StopPower();
    }

    public static string Screen()
    {
        var screen = new StringBuilder("UI\n");
        Show(GameObject.Find("UI").transform, screen);
        return screen.ToString();
    }

    static void Show(Transform t, StringBuilder screen)
    {
        if (!t.gameObject.activeInHierarchy) return;
        string name = t.gameObject.name;
        if (t.GetComponent<Button>() is Button button) screen.AppendLine("[" + name + "]" + (button.interactable ? "" : " off"));
        else if (t.GetComponent<Text>() is Text text) screen.AppendLine(name + ": " + text.text);
        else if (t.GetComponent<Slider>() is Slider slider) screen.AppendLine(name + ": " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), screen);
    }
}
