/*
 * Drives the game's scenes through a headless host. Each test boots a build index, moves simulated
 * time forward with Engine.Wait, clicks named objects or presses keys, and then reads state back
 * through small lookup helpers. All helpers go through GameObject.Find, so they rely on the exact
 * names the scenes give, including the "(Clone)" suffix on spawned levels. Because every boot
 * reseeds Random, waits land on the same timeline in every test. Most timings build on one unit
 * arriving every six seconds and nine units making a level.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job, each through the example's scenes and the host's clicks, keys and waits. The
/// engine is one static world, so the tests stay in this one class, which runs them in turn.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Seeds chance and boots the scene; with seed 0 no player level is destroyed before the win.
    /// </summary>
    static void Boot(int buildIndex)
    {
        Scenes.Register();
        // Seeding comes before Engine.Boot so that random draws made while the scene starts
        // already follow seed 0.
        Random.InitState(0);
        Engine.Boot(buildIndex);
    }

    static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    static bool Pressable(string button)
    {
        // GameObject.Find returns null when no active object has the name, so this and the helpers
        // below throw on a missing object; Shown is the one to use when absence is expected.
        return GameObject.Find(button).GetComponent<Button>().interactable;
    }

    static weaponBtnState State(string button)
    {
        return GameObject.Find(button).GetComponent<WeaponBtn>().CurrentBtnState;
    }

    static ResourcePlayer Units
    {
        get { return GameObject.Find("Player").GetComponent<ResourcePlayer>(); }
    }

    static Level LevelAt(string name)
    {
        return GameObject.Find(name).GetComponent<Level>();
    }

    static Level[] Levels(string tower)
    {
        // Keeps the tower's list order; the tests treat index 0 as the lowest level and the last
        // entry as the newest, active one.
        return GameObject.Find(tower).GetComponent<PlayerTower>().LevelsInWorldList.Select(l => l.GetComponent<Level>()).ToArray();
    }

    [Fact]
    public void MainMenuStartsQuitsAndShowsCredits()
    {
        Boot(0);
        Engine.Click("CreditsBtn");
        Assert.True(Shown("Credits"));
        Engine.Click("BackBtn");
        Assert.False(Shown("Credits"));
        Assert.True(Shown("MainMenu"));
        Engine.Click("QuitBtn");
        Assert.True(Application.quitRequested);
        Boot(0);
        Engine.Click("StartBtn");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Shown("Player"));
    }

    [Fact]
    public void NameLabelsShowOneNameFromEachList()
    {
        Boot(1);
        var names = Object.FindObjectOfType<NameGanerator>();
        Assert.Contains(names.nameTextFieldLeft.text, names.nameArray1);
        Assert.Contains(names.nameTextFieldRight.text, names.nameArray2);
    }

    [Fact]
    public void UnitsComeEverySixSecondsAndNineBuildALevel()
    {
        Boot(1);
        Engine.Wait(6.5f);
        Assert.Equal(1, Units.AvailableUnits);
        // One unit of nine fills the bar to 1/9, compared to three decimal places.
        Assert.Equal(1 / 9f, Units.resourceBar.fillAmount, 3);
        // By 54.5 s the ninth unit, due at 54 s, has come and been spent on each tower's first
        // level, which leaves zero units.
        Engine.Wait(48);
        Assert.All(Scenes.towerNames, tower => Assert.Equal("ActiveLevel", Assert.Single(Levels(tower)).tag));
        Assert.Equal(0, Units.AvailableUnits);
        // 54 s more brings the next nine units at 108 s, so the player gets a second level one
        // unit higher.
        Engine.Wait(54);
        Level[] levels = Levels("Player");
        Assert.Equal(2, levels.Length);
        Assert.Equal(1, levels[1].transform.position.y);
        Assert.Equal(new[] { "Level", "ActiveLevel" }, levels.Select(l => l.tag));
        Assert.False(levels[0].levelHealthUI.activeSelf);
        Assert.True(levels[1].levelHealthUI.activeSelf);
    }

    [Fact]
    public void WeaponButtonsNeedUnitsAndLevelsToUnlock()
    {
        Boot(1);
        Engine.Wait(6.5f);
        Assert.True(Pressable("TNTBtn"));
        Assert.False(Pressable("CannonBtn"));
        // At 18.5 s three units have come, and the missile button is still not pressable.
        Engine.Wait(12);
        Assert.False(Pressable("MissileBtn"));
        // The missile button goes from locked to disabled between 268.5 s and 271.5 s and is
        // pressable by 289.5 s; hail storm reaches disabled by 379.5 s.
        Engine.Wait(250);
        Assert.Equal(weaponBtnState.locked, State("MissileBtn"));
        Engine.Wait(3);
        Assert.Equal(weaponBtnState.disabled, State("MissileBtn"));
        Assert.Equal(weaponBtnState.locked, State("HailStormBtn"));
        Engine.Wait(18);
        Assert.True(Pressable("MissileBtn"));
        Engine.Wait(90);
        Assert.Equal(weaponBtnState.disabled, State("HailStormBtn"));
    }

    [Fact]
    public void DroppedWeaponTakesItsStrengthOffTheNewestLevel()
    {
        Boot(1);
        // At 66.5 s the first level is built and the units from 60 s and 66 s remain; the cannon
        // click uses both.
        Engine.Wait(66.5f);
        Level target = LevelAt("LeftLevel1(Clone)");
        int health = target.levelCurrentHealth;
        Engine.Click("CannonBtn");
        Assert.Equal(0, Units.AvailableUnits);
        Assert.True(Object.FindObjectOfType<WeaponManager>().GetComponent<SpriteRenderer>().enabled);
        Engine.Click("LeftLevel1(Clone)");
        // The hit lands between 0.8 s and 1 s after the drop click, and it takes 2 health; the bar
        // shows health over 9.
        Engine.Wait(0.8f);
        Assert.Equal(health, target.levelCurrentHealth);
        Engine.Wait(0.2f);
        Assert.Equal(health - 2, target.levelCurrentHealth);
        Assert.Equal((health - 2) / 9f, target.healthBar.fillAmount, 3);
        Assert.False(Object.FindObjectOfType<WeaponManager>().GetComponent<SpriteRenderer>().enabled);
        // A second click with no weapon held changes nothing.
        Engine.Click("LeftLevel1(Clone)");
        Engine.Wait(1);
        Assert.Equal(health - 2, target.levelCurrentHealth);
    }

    [Fact]
    public void LevelAtNoHealthIsDestroyedAndTheOneBelowIsTargeted()
    {
        Boot(1);
        Engine.Wait(108.5f);
        // Each round waits six seconds for a unit, buys TNT and drops it on the second level. The
        // cap of 12 rounds stops the loop if that level never falls.
        for (int i = 0; i < 12 && Shown("PlayerLevel2(Clone)"); i++)
        {
            Engine.Wait(6);
            Engine.Click("TNTBtn");
            Engine.Click("PlayerLevel2(Clone)");
            Engine.Wait(1);
        }
        Assert.False(Shown("PlayerLevel2(Clone)"));
        Level below = Assert.Single(Levels("Player"));
        Assert.Equal("ActiveLevel", below.tag);
        int health = below.levelCurrentHealth;
        Engine.Wait(6);
        Engine.Click("TNTBtn");
        Engine.Click("PlayerLevel1(Clone)");
        Engine.Wait(1);
        // TNT takes one health from the level that is now active.
        Assert.Equal(health - 1, below.levelCurrentHealth);
    }

    [Fact]
    public void ComputerOpponentsDropWeaponsOnLevels()
    {
        Boot(1);
        Engine.Wait(54.5f);
        // Each tower's first level starts at full health, 9.
        Assert.All(Scenes.towerNames, tower => Assert.Equal(9, Levels(tower)[0].levelCurrentHealth));
        Engine.Wait(15);
        // The test clicks nothing, so any lost health by 69.5 s comes from the computer towers.
        Assert.Contains(Scenes.towerNames.SelectMany(Levels), level => level.levelCurrentHealth < 9);
    }

    [Fact]
    public void NineLevelsWinForThePlayerAndRetryFromWinReloads()
    {
        Boot(1);
        // Nine levels of nine units at six seconds each need 81 × 6 = 486 s, so the ninth level
        // stands at 487 s. The win panel then comes within 1.5 s.
        Engine.Wait(487);
        Assert.Equal(9, Levels("Player").Length);
        Assert.False(Shown("WinPanel"));
        Engine.Wait(1.5f);
        Assert.True(Shown("WinPanel"));
        Assert.False(Shown("LosePanel"));
        Assert.Equal(0, Time.timeScale);
        Engine.Click("RetryWinBtn");
        Assert.False(Shown("WinPanel"));
        Assert.Equal(1, Time.timeScale);
        // The retry reloads the scene, so the player's tower starts with no levels.
        Assert.Empty(Levels("Player"));
    }

    [Fact]
    public void NineLevelsOnAComputerTowerLose()
    {
        Boot(1);
        // A scene with no room for levels on the player's tower.
        GameObject.Find("Player").GetComponent<PlayerTower>().maxLevels = 0;
        // 200 waits of six seconds bound the search to 1200 s of play.
        for (int i = 0; i < 200 && !Shown("LosePanel"); i++)
        {
            Engine.Wait(6);
        }
        Assert.True(Shown("LosePanel"));
        Assert.False(Shown("WinPanel"));
        Assert.Equal(0, Time.timeScale);
        // Either computer tower may be the one that reaches nine levels first.
        Assert.Contains(new[] { "LeftTower", "RightTower" }, tower => Levels(tower).Length == 9);
    }

    [Fact]
    public void KeyELosesAndRetryFromLoseReloads()
    {
        Boot(1);
        // The first press comes at 59 s, after the first level has used every unit.
        Engine.Wait(59);
        Engine.PressKey("e");
        Engine.Wait(1);
        // A second press in the delay starts no second screen, and the unit due meanwhile never comes.
        Engine.PressKey("e");
        Engine.Wait(0.9f);
        Assert.False(Shown("LosePanel"));
        Engine.Wait(0.2f);
        // The lose screen appears between 1.9 s and 2.1 s after the first press.
        Assert.True(Shown("LosePanel"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, Units.AvailableUnits);
        Engine.Click("RetryLoseBtn");
        Assert.False(Shown("LosePanel"));
        Assert.Equal(1, Time.timeScale);
        // The retry clears the static game-over flag as well as reloading the scene.
        Assert.False(GameManager.GameIsOver);
        Assert.Empty(Levels("Player"));
        // Waiting 1.5 s shows that no lose screen is left over from the first game.
        Engine.Wait(1.5f);
        Assert.False(Shown("LosePanel"));
        // The Singleton kept the first GameManager alive, and the next game over still shows.
        Engine.PressKey("e");
        // 2.1 s covers the delay measured above.
        Engine.Wait(2.1f);
        Assert.True(Shown("LosePanel"));
    }

    [Fact]
    public void PauseStopsTimeAndResumeRestartsIt()
    {
        Boot(1);
        Engine.Wait(3);
        Engine.Click("PauseBtn");
        Assert.True(Shown("PausePanel"));
        Assert.Equal(0, Time.timeScale);
        // With time scale at 0, ten seconds of waiting bring no unit.
        Engine.Wait(10);
        Assert.Equal(0, Units.AvailableUnits);
        Engine.Click("ResumeBtn");
        Assert.False(Shown("PausePanel"));
        // 3 s before the pause plus 3.5 s after it make 6.5 s of scaled time, which is past the
        // first unit at 6 s.
        Engine.Wait(3.5f);
        Assert.Equal(1, Units.AvailableUnits);
    }

    [Fact]
    public void HowToPagesStepThroughAndReturnToPlay()
    {
        Boot(1);
        Engine.Click("HelpBtn");
        Assert.True(Shown("HowTo1"));
        Engine.Click("NextBtn1");
        // The tuple checks in one assert that the old page is hidden and the next is shown.
        Assert.Equal((false, true), (Shown("HowTo1"), Shown("HowTo2")));
        Engine.Click("NextBtn2");
        Assert.Equal((false, true), (Shown("HowTo2"), Shown("HowTo3")));
        Engine.Click("BackBtn3");
        Assert.Equal((false, true), (Shown("HowTo3"), Shown("PausePanel")));
        // Opening the pages from the pause panel keeps time stopped until a play button is used.
        Engine.Click("HowToBtn");
        Assert.Equal(0, Time.timeScale);
        Engine.Click("NextBtn1");
        Engine.Click("PlayBtn2");
        Assert.False(Shown("HowTo2"));
        Assert.Equal(1, Time.timeScale);
        Engine.Click("PauseBtn");
        Engine.Click("HowToBtn");
        Engine.Click("NextBtn1");
        Engine.Click("NextBtn2");
        Assert.Equal(0, Time.timeScale);
        Engine.Click("PlayBtn3");
        Assert.False(Shown("HowTo3"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void MainMenuButtonLoadsTheMenuWithTimeRunning()
    {
        Boot(1);
        Engine.Click("PauseBtn");
        // Leaving from a paused game still brings the menu up with time running.
        Engine.Click("MainMenuBtn");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Shown("MainMenu"));
        Assert.Equal(1, Time.timeScale);
    }
}
