/*
 * Registers one builder for each build index, and Engine.LoadScene runs it after it clears the
 * roots that are not kept. Each builder creates GameObjects, adds components and fills their
 * fields, and it binds button onClick handlers to methods of the script instances it just made.
 * Because a new component gets its Awake and Start only in the next frame, every field set here is
 * in place before those run. Game objects to be copied sit under an inactive root. Private fields
 * are set by reflection.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the two scenes in code, as the Unity scenes would: the main menu at build index 0 and
/// the game at 1. Art is blank placeholder sprites.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These must match the names given to Tower in BuildGame, because Program finds the towers by
    /// these strings and skips any that it can't find.
    /// </summary>
    public static readonly string[] towerNames = { "Player", "LeftTower", "RightTower" };

    public static void Register()
    {
        Engine.AddScene(0, BuildMainMenu);
        Engine.AddScene(1, BuildGame);
    }

    static void BuildMainMenu()
    {
        var menu = new GameObject("MainMenuManager").AddComponent<MainMenuManager>();
        // Only MainMenu is active, so only its three buttons can be clicked at first. A method
        // group such as menu.StartScene becomes an Action bound to this instance.
        menu.mainMenuUI = Panel("MainMenu", true, ("StartBtn", menu.StartScene), ("QuitBtn", menu.QuitGame), ("CreditsBtn", menu.Credits));
        menu.creditsUI = Panel("Credits", false, ("BackBtn", menu.BackToMainMenu));
    }

    static void BuildGame()
    {
        // Built first, so that its Start clears GameIsOver before the computer opponents' Starts
        // read it. The Singleton keeps its root alive across loads, so the panels are its children.
        var game = new GameObject("GameOver").AddComponent<GameManager>();
        game.gameOverWinUI = Panel("WinPanel", false, ("RetryWinBtn", game.RetryFromWin));
        game.gameOverLoseUI = Panel("LosePanel", false, ("RetryLoseBtn", game.RetryFromLose));
        game.gameOverWinUI.transform.SetParent(game.transform);
        game.gameOverLoseUI.transform.SetParent(game.transform);

        // Prefabs are active objects under an inactive root, so only their copies come alive.
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        // weaponStrength is private, so strengths 1 to 4 go in through SetSerialized.
        GameObject tnt = WeaponPrefab("TNT", 1, prefabs), cannon = WeaponPrefab("Cannon", 2, prefabs);
        GameObject missile = WeaponPrefab("Missile", 3, prefabs), hailStorm = WeaponPrefab("HailStorm", 4, prefabs);

        // The columns stand 10 apart, so a point within half a unit of one tower's spawn column
        // can't be inside a unit box centred on another's.
        GameObject player = Tower("Player", "PlayerLevel", 0, prefabs);
        GameObject left = Tower("LeftTower", "LeftLevel", -10, prefabs);
        GameObject right = Tower("RightTower", "RightLevel", 10, prefabs);
        // Only the player gets a bar. The other towers' ResourcePlayer keeps a null resourceBar.
        player.GetComponent<ResourcePlayer>().resourceBar = new GameObject("ResourceBar").AddComponent<Image>();
        // The left AI's ai field gets the right tower and the right AI's gets the left one. Both
        // are handed only the first three weapon prefabs, not HailStorm.
        EnemyAI leftAI = new GameObject("LeftAI").AddComponent<EnemyAI>(), rightAI = new GameObject("RightAI").AddComponent<EnemyAI>();
        (leftAI.player, leftAI.ai, leftAI.weaponObjects) = (player, right, new[] { tnt, cannon, missile });
        (rightAI.player, rightAI.ai, rightAI.weaponObjects) = (player, left, new[] { tnt, cannon, missile });

        var weapons = new GameObject("WeaponManager").AddComponent<WeaponManager>();
        weapons.gameObject.AddComponent<SpriteRenderer>().enabled = false;
        (weapons.player, weapons.leftPlayer, weapons.rightPlayer) = (player, left, right);
        // TNT and Cannon stay Untagged, while the missile and hail storm buttons each get a tag of
        // their own.
        weapons.TNTButton = WeaponButton("TNTBtn", "Untagged", tnt, weapons);
        weapons.CannonButton = WeaponButton("CannonBtn", "Untagged", cannon, weapons);
        weapons.missileButton = WeaponButton("MissileBtn", "MissileButton", missile, weapons);
        weapons.hailStormButton = WeaponButton("HailStormBtn", "HailStormButton", hailStorm, weapons);
        (weapons.missileBtnObject, weapons.hailStormObject) = (weapons.missileButton.gameObject, weapons.hailStormButton.gameObject);
        (weapons.missileDisabledSprite, weapons.hailstormDisabledSprite) = (new Sprite("MissileUnlocked"), new Sprite("HailStormUnlocked"));

        // Its two Text fields are the only Text components in the game scene, so they make up
        // Program's names line.
        var names = new GameObject("NameGenerator").AddComponent<NameGanerator>();
        names.nameTextFieldLeft = new GameObject("LeftName").AddComponent<Text>();
        names.nameTextFieldRight = new GameObject("RightName").AddComponent<Text>();

        var pause = new GameObject("PauseMenu").AddComponent<PauseMenu>();
        // This second MainMenuManager serves only the pause panel's MainMenuBtn.
        var mainMenu = new GameObject("MainMenuManager").AddComponent<MainMenuManager>();
        // pauseUI and menuUI refer to one and the same panel object.
        pause.pauseUI = pause.menuUI = Panel("PausePanel", false, ("ResumeBtn", pause.TogglePause), ("HowToBtn", pause.BackToMenuFrom1), ("MainMenuBtn", mainMenu.MainMenuUI));
        pause.howToPage1UI = Panel("HowTo1", false, ("NextBtn1", pause.ActivatePage2), ("CloseBtn", pause.Toggle), ("BackBtn1", pause.BackToMenuFrom1));
        pause.howToPage2UI = Panel("HowTo2", false, ("NextBtn2", pause.ActivatePage3), ("BackBtn2", pause.BackToMenuFrom2), ("PlayBtn2", pause.ReturnFromPage2));
        pause.howToPage3UI = Panel("HowTo3", false, ("BackBtn3", pause.BackToMenuFrom3), ("PlayBtn3", pause.ReturnFromPage3));
        // The GameManager and the pause menu share the HowTo1 panel object.
        game.howToUI = pause.howToPage1UI;
        // PauseBtn and HelpBtn are roots, so they can be clicked whatever panel is hidden.
        NewButton("PauseBtn", pause.TogglePause);
        NewButton("HelpBtn", game.HowTo);
    }

    /// <summary>
    /// A tower with 10 spawn locations stacked above it and 9 level prefabs.
    /// </summary>
    static GameObject Tower(string name, string levelName, float x, GameObject prefabs)
    {
        var tower = new GameObject(name) { tag = name };
        var playerTower = tower.AddComponent<PlayerTower>();
        playerTower.tower = tower;
        playerTower.spawnLocations = new GameObject[10];
        playerTower.levelPrefabs = new GameObject[9];
        for (int i = 0; i < 10; i++)
        {
            // Tower x = 10 gives spawn points (10,0,0) through (10,9,0).
            playerTower.spawnLocations[i] = Child(name + "Spawn" + i, tower, new Vector3(x, i, 0));
        }
        for (int i = 0; i < 9; i++)
        {
            // Names run from levelName plus 1 to plus 9, for example "LeftLevel1" to "LeftLevel9".
            // They sit under the inactive prefabs root.
            playerTower.levelPrefabs[i] = LevelPrefab(levelName + (i + 1), prefabs);
        }
        var resources = tower.AddComponent<ResourcePlayer>();
        (resources.startUnits, resources.maxUnits, resources.timeBetweenSpawns) = (0, 9, 6);
        return tower;
    }

    /// <summary>
    /// The health UI, its bar and the construct animation are children, so each copy has its own.
    /// </summary>
    static GameObject LevelPrefab(string name, GameObject prefabs)
    {
        GameObject prefab = Child(name, prefabs, default);
        var level = prefab.AddComponent<Level>();
        level.levelStartingHealth = 9;
        level.levelHealthUI = Child("HealthUI", prefab, default);
        level.healthBar = Child("HealthBar", level.levelHealthUI, default).AddComponent<Image>();
        level.levelConstructAnim = Child("ConstructAnim", prefab, default);
        level.LevelDam = new Sprite("LevelDam");
        prefab.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
        // The Collider2D lets Physics2D.Raycast find a copy as a unit box at its position. The
        // prefab itself is skipped, because FindObjectsOfType ignores objects under the inactive
        // root.
        prefab.AddComponent<Collider2D>();
        return prefab;
    }

    static GameObject WeaponPrefab(string name, int strength, GameObject prefabs)
    {
        GameObject prefab = Child(name, prefabs, default);
        SetSerialized(prefab.AddComponent<Weapon>(), "weaponStrength", strength);
        return prefab;
    }

    static Button WeaponButton(string name, string tag, GameObject weapon, WeaponManager weapons)
    {
        // No click is passed here, so the listener added below is the button's only handler. It
        // captures this WeaponBtn and the manager.
        Button button = NewButton(name, null);
        button.tag = tag;
        button.gameObject.AddComponent<Image>().sprite = new Sprite(name);
        var weaponBtn = button.gameObject.AddComponent<WeaponBtn>();
        (weaponBtn.weaponBtn, weaponBtn.weaponObject, weaponBtn.player) = (button, weapon, weapons.player);
        // For the TNT prefab the drag sprite is named "TNTDrag".
        SetSerialized(weaponBtn, "dragSprite", new Sprite(weapon.name + "Drag"));
        button.onClick.AddListener(() => weapons.selectedWeapon(weaponBtn));
        return button;
    }

    /// <summary>
    /// A panel with its buttons as children, so a hidden panel's buttons can't be clicked.
    /// </summary>
    static GameObject Panel(string name, bool shown, params (string name, Action click)[] buttons)
    {
        var panel = new GameObject(name);
        // The panel is deactivated before its buttons are parented, so at once they fail
        // activeInHierarchy and GameObject.Find can't reach them.
        panel.SetActive(shown);
        foreach ((string buttonName, Action click) in buttons)
        {
            NewButton(buttonName, click).transform.SetParent(panel.transform);
        }
        return panel;
    }

    static Button NewButton(string name, Action click)
    {
        var button = new GameObject(name).AddComponent<Button>();
        // A null click leaves onClick empty, and invoking it then does nothing.
        if (click != null)
        {
            button.onClick.AddListener(click);
        }
        return button;
    }

    static GameObject Child(string name, GameObject parent, Vector3 position)
    {
        var child = new GameObject(name);
        // Transform keeps only a world position, so the value set here stands as given whatever
        // the parent is.
        child.transform.position = position;
        child.transform.SetParent(parent.transform);
        return child;
    }

    /// <summary>
    /// Sets a private [SerializeField] field, as the engine's scene loader does.
    /// </summary>
    static void SetSerialized(object target, string field, object value)
    {
        // The field must be declared on the target's own type. A misspelt name, or a private field
        // of a base class, makes GetField return null and the call then throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
