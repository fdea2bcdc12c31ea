/*
 * Drives the game from standard input. It registers the scene builders, boots build index 0,
 * prints the screen, and then splits each line into a command word and an argument. The click, key
 * and wait commands go to the Engine, and the screen is printed again after each one that runs. A
 * command that is unknown or badly formed prints a hint and skips the reprint. The loop ends once
 * Application.quitRequested is set or ReadLine returns null.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Plays the host's part: boots the main menu, then reads one command a line (click NAME, key K,
/// wait S) and prints what the screen shows after each, until the input ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // With the invariant culture, "wait 0.5" parses, and the printed times and fill amounts
        // use a dot whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // This must come before Boot, because Boot looks up the builder for index 0 and an
        // unregistered index throws.
        Scenes.Register();
        Engine.Boot(0);
        PrintScreen();
        string line;
        // quitRequested is tested first, so once the game quits no further line is read.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            // Splitting into at most two parts keeps a name with spaces whole, so "click Start
            // Btn" gives command "click" and argument "Start Btn". A blank line gives no words and
            // falls through to the hint.
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string command = words.Length > 0 ? words[0] : "";
            string argument = words.Length > 1 ? words[1].Trim() : "";
            // Click is false only when no object of that name is active in the hierarchy. A button
            // that can't be pressed still counts as done and still runs a frame.
            bool done = command == "click" && Engine.Click(argument);
            if (command == "key" && argument.Length > 0)
            {
                // GetKeyDown compares the exact string, so "Escape" is sent as "escape".
                Engine.PressKey(argument.ToLowerInvariant());
                done = true;
            }
            else if (command == "wait" && float.TryParse(argument, out float seconds) && seconds >= 0)
            {
                Engine.Wait(seconds);
                done = true;
            }
            if (!done)
            {
                Console.WriteLine("? try: click NAME (a button or level shown), key K, wait SECONDS");
                continue;
            }
            PrintScreen();
        }
        Console.WriteLine(Application.quitRequested ? "The game quit." : "Input ended.");
    }

    static void PrintScreen()
    {
        // time is scaled, so it stays put while timeScale is 0, even though frames still run.
        Console.WriteLine($"== scene {SceneManager.GetActiveScene().buildIndex}, time {Engine.time:0.00} s, timeScale {Time.timeScale}");
        Button[] buttons = Object.FindObjectsOfType<Button>();
        // Panels are the distinct parents of the buttons that are shown. Root buttons such as
        // PauseBtn add no panel.
        Console.WriteLine("panels: " + string.Join(", ", buttons.Select(b => b.transform.parent).Where(p => p != null).Distinct()));
        Console.WriteLine("buttons: " + string.Join(", ", buttons.Select(Describe)));
        Text[] labels = Object.FindObjectsOfType<Text>();
        if (labels.Length > 0)
        {
            Console.WriteLine("names: " + string.Join(", ", labels.Select(t => t.text)));
        }
        // Player exists only in the game scene, so the main menu prints no units line.
        GameObject player = GameObject.Find("Player");
        if (player != null)
        {
            var resources = player.GetComponent<ResourcePlayer>();
            Console.WriteLine($"units: {resources.AvailableUnits}, bar {resources.resourceBar.fillAmount:0.00}");
        }
        foreach (GameObject tower in Scenes.towerNames.Select(GameObject.Find).Where(t => t != null))
        {
            // Entries that are null or destroyed are dropped through Object's bool conversion.
            var levels = tower.GetComponent<PlayerTower>().LevelsInWorldList.Where(l => l).Select(l => l.GetComponent<Level>());
            Console.WriteLine($"{tower.name}: " + string.Join(", ", levels.Select(l => $"{l.name} {l.tag} {l.levelCurrentHealth} bar {l.healthBar.fillAmount:0.00}")));
        }
        SpriteRenderer drag = Object.FindObjectOfType<WeaponManager>()?.GetComponent<SpriteRenderer>();
        // Scenes builds this renderer disabled, so the line appears only after something enables
        // it.
        if (drag != null && drag.enabled)
        {
            Console.WriteLine("dragging: " + drag.sprite.name);
        }
    }

    static string Describe(Button button)
    {
        var weapon = button.GetComponent<WeaponBtn>();
        // Only buttons that carry a WeaponBtn get a state appended.
        string state = weapon != null ? " " + weapon.CurrentBtnState : "";
        return button.name + (button.interactable ? "" : " (can't press)") + state;
    }
}
