/*
 * Plays the game's scripts end to end on the imitation engine and checks the scenes, PlayerPrefs
 * and console text they leave. The constructor sends stdout and stderr into two StringWriters,
 * resets PlayerPrefs in memory and the quit flag, then calls Game.Start, so each test begins in
 * MainMenu. Tests act through Game.Do lines, through Open for scene loads by name, or through
 * direct calls. They then look objects up by name, hidden ones included. Engine, Time and
 * PlayerPrefs are static and shared, and the assembly attribute runs the tests one at a time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the start does, from cleared PlayerPrefs, and plays it through Game.Do.
public class GameTests
{
    readonly StringWriter output = new StringWriter();
    readonly StringWriter errors = new StringWriter();

    public GameTests()
    {
        Console.SetOut(output);
        Console.SetError(errors);
        // DeleteAll clears only the values in memory, leaving the file.
        PlayerPrefs.DeleteAll();
        // A test that ends in Application.Quit leaves this set.
        Engine.quit = false;
        Game.Start();
    }

    /// <summary>
    /// Unlike GameObject.Find, inactive objects match too, so hidden panels can be checked.
    /// </summary>
    static GameObject Find(string name) => Engine.objects.Find(g => g.name == name);

    static string Text(string name) => Find(name).GetComponent<Text>().text;

    /// <summary>
    /// LoadLevel only records the index; Step runs the frame that loads it and the frame that
    /// starts the new scene.
    /// </summary>
    static void Open(string scene)
    {
        Application.LoadLevel(scene);
        Game.Step();
    }

    static float Distance(Vector3 a, Vector3 b)
    {
        Vector3 d = a - b;
        return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
    }

    [Fact]
    public void StartOpensTheMainMenuWithTheFirstCarAtTheSpawner()
    {
        Assert.Equal("MainMenu", Application.loadedLevelName);
        GameObject car = Object.FindObjectOfType<RCC_Camera>().playerCar;
        Assert.Equal("Pickup(Clone)", car.name);
        // The spawner sits at the origin, so the first car stands at (0, 1, 0); the stub compares
        // vectors exactly.
        Assert.Equal(Find("spawner").transform.position + Vector3.up, car.transform.position);
    }

    [Fact]
    public void BrowsingSpawnsTheNextCarWhereTheLastStood()
    {
        GameObject old = Object.FindObjectOfType<RCC_Camera>().playerCar;
        Game.Do("CarSpawner.nextVehicle 1");
        // The cars built for the list are outside the scene list, so Single sees only the spawned
        // car and proves no other active car is left.
        GameObject car = Assert.Single(Object.FindObjectsOfType<RCC_CarControllerV3>()).gameObject;
        Assert.Equal("Jeep(Clone)", car.name);
        // From (0, 1, 0), the Jeep lands at (0, 2, 0).
        Assert.Equal(old.transform.position + Vector3.up, car.transform.position);
        Assert.Same(car, Object.FindObjectOfType<RCC_Camera>().playerCar);
        Assert.Equal("50000", Text("price"));
        Assert.Equal("Jeep", Text("name"));
    }

    [Fact]
    public void TheCarListWrapsAtBothEnds()
    {
        // Going back from Pickup, the first of seven, wraps to Monster, the last.
        Game.Do("CarSpawner.PrevVehicle 1");
        Assert.Equal("Monster", Text("name"));
        Assert.Equal("110000", Text("price"));
        Game.Do("CarSpawner.nextVehicle 1");
        Assert.Equal("Pickup", Text("name"));
    }

    [Fact]
    public void BuyingTakesThePriceAndSavesTheCar()
    {
        PlayerPrefs.SetInt("cash", 65000);
        Game.Do("CarSpawner.nextVehicle 1");
        Game.Do("CarSpawner.BuyCar");
        // This is 65000 minus the Jeep's 50000.
        Assert.Equal(15000, PlayerPrefs.GetInt("cash"));
        Assert.Equal("15000", Text("cash"));
        Assert.Equal("50000", Text("price"));
        // The saved value is a Base64 BinaryFormatter bool array with one flag per car, and flag 1
        // is the Jeep.
        Assert.True(new BinaryFormatter().DeserializeFromString<bool[]>(PlayerPrefs.GetString("Player Data"))[1]);
        Assert.True(Find("select").active && Find("garagbtn").active);
        Assert.False(Find("buy").active);
    }

    [Fact]
    public void BuyingWithTooLittleCashShowsThePopupAndSavesNothing()
    {
        // This is one short of the Jeep's price.
        PlayerPrefs.SetInt("cash", 49999);
        Game.Do("CarSpawner.nextVehicle 1");
        Game.Do("CarSpawner.BuyCar");
        Assert.True(Find("popup").active);
        Assert.False(Find("Mainpanel").active);
        Assert.Equal(49999, PlayerPrefs.GetInt("cash"));
        // GetString gives an empty string for a missing key, so nothing was written.
        Assert.Equal("", PlayerPrefs.GetString("Player Data"));
    }

    [Fact]
    public void ANewShowroomReadsBackOwnedCarsAndCash()
    {
        PlayerPrefs.SetInt("cash", 65000);
        Game.Do("CarSpawner.nextVehicle 1");
        Game.Do("CarSpawner.BuyCar");
        // A fresh CarSpawner reads cash and owned cars back from the PlayerPrefs held in memory.
        Open("MainMenu");
        Assert.Equal("15000", Text("cash"));
        Game.Do("CarSpawner.nextVehicle 1");
        Assert.True(Find("select").active);
    }

    [Fact]
    public void SavedDataOfAnotherTypeIsRefusedByTheBinder()
    {
        // A List<bool> is stored where a bool[] is expected. The script's exception reaches errors
        // through the log in MonoBehaviour.Call, and the Jeep stays locked.
        PlayerPrefs.SetString("Player Data", new BinaryFormatter().SerializeToString(new List<bool> { true, true }));
        Open("MainMenu");
        Assert.Contains("SerializationException: Unexpected type in saved data", errors.ToString());
        Assert.False(Object.FindObjectOfType<CarSpawner>()._lock[1]);
    }

    [Fact]
    public void ChoosingACarNeedsItOwnedAndOpensTheWorld()
    {
        // This is exactly the price, so the later purchase succeeds.
        PlayerPrefs.SetInt("cash", 50000);
        Game.Do("CarSpawner.nextVehicle 1");
        Game.Do("CarSpawner.MenuSelectedCar");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal("", PlayerPrefs.GetString("carname"));
        Game.Do("CarSpawner.BuyCar");
        Game.Do("CarSpawner.MenuSelectedCar");
        Assert.Equal("World1", Application.loadedLevelName);
        Assert.Equal(1, PlayerPrefs.GetInt("menuSelectedCar"));
        Assert.Equal("Jeep", PlayerPrefs.GetString("carname"));
    }

    [Fact]
    public void SoundIsSavedAndRestoredInLevels()
    {
        Game.Do("soundmute.audiolistenerON");
        Assert.Equal(1f, PlayerPrefs.GetFloat("sound"));
        Assert.True(Find("soundON").active);
        Assert.False(Find("soundOFf").active);
        Open("World1");
        // The volume is zeroed here so the level must restore 1 from the saved sound setting.
        AudioListener.volume = 0;
        Open("Level1.1");
        Assert.Equal(1f, AudioListener.volume);
        Game.Do("status._GamePause");
        Game.Do("status.OnResume");
        Assert.Equal(1f, AudioListener.volume);
        Open("MainMenu");
        Game.Do("soundmute.audiolistenerMUTe");
        Assert.Equal(0f, AudioListener.volume);
        Assert.True(Find("soundOFf").active);
    }

    [Fact]
    public void TheTutorialButtonShowsUntilALevelIsLoadedThroughIt()
    {
        Assert.True(Find("tutbtn").active);
        // The argument goes in as the string Level1.1.
        Game.Do("tutorial.LoadLevel Level1.1");
        Assert.Equal("Level1.1", Application.loadedLevelName);
        Open("MainMenu");
        Assert.False(Find("tutbtn").active);
    }

    [Fact]
    public void SelectingALevelShowsAnAdAndOpensIt()
    {
        // Unlock keys have the form Level1:n. Only level 3 is set, so LockedLevel3 hides and
        // LockedLevel2 stays.
        PlayerPrefs.SetInt("Level1:3", 1);
        Open("World1");
        Assert.False(Find("LockedLevel3").active);
        Assert.True(Find("LockedLevel2").active);
        // This is called directly, not through Do, so no frame runs and the state before the load
        // can be checked; Step then loads the level.
        Object.FindObjectOfType<LevelSelectScript>().Selectlevel("1.2");
        Assert.False(Find("menu").active);
        Assert.True(Find("loading").active);
        Game.Step();
        Assert.Equal("Level1.2", Application.loadedLevelName);
        Assert.Equal("1.2", PlayerPrefs.GetString("PlayLevel"));
        Assert.Contains("Interstitial shown", output.ToString());
    }

    [Fact]
    public void MissionButtonsAndHomeLeaveTheLevelSelect()
    {
        Open("World1");
        Game.Do("LevelSelectScript.OnClickMission6");
        Assert.Equal("Level1.6", Application.loadedLevelName);
        Open("World1");
        Game.Do("LevelSelectScript.OnHomeClick");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void TheTimerCountsScaledSeconds()
    {
        Open("Level1.1");
        // This runs about 635 frames of 0.02 s; the timer shows whole seconds, so 12.7 reads 12.
        Game.Do("wait 12.7");
        Assert.Equal("12 secs", Text("time"));
    }

    [Fact]
    public void WinningAtTheFinishPaysAndUnlocksTheNextLevel()
    {
        PlayerPrefs.SetInt("cash", 100);
        PlayerPrefs.SetString("carname", "Jeep");
        Open("Level1.1");
        Game.Do("trigger Finish");
        // The reward is added to the saved cash, while the cash text shows only the reward.
        Assert.Equal(100 + 825, PlayerPrefs.GetInt("cash"));
        Assert.Equal("825", Text("cash"));
        Assert.Equal("Jeep", Text("car"));
        Assert.True(Find("GameWonp").active);
        Assert.Equal(1, PlayerPrefs.GetInt("Level1:2"));
    }

    [Fact]
    public void TheLastLevelUnlocksNothing()
    {
        Open("Level1.6");
        Game.Do("trigger Finish");
        Assert.True(Find("GameWonp").active);
        // LockLevel.levels is 6, so no Level1:7 key is set.
        Assert.Equal(0, PlayerPrefs.GetInt("Level1:7"));
    }

    [Fact]
    public void OnlyAnOverObjectLoses()
    {
        Open("Level1.1");
        // A collision with a Finish-tagged object does not lose; only an Over tag does.
        Game.Do("collide Finish");
        Assert.False(Find("GameLostp").active);
        Game.Do("collide Over");
        Assert.True(Find("GameLostp").active);
        Assert.Equal("0", Text("cashl"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void PauseStopsTheLevelAndResumeGoesOn()
    {
        Open("Level1.1");
        Game.Do("status._GamePause");
        Assert.True(Find("GamePausep").active);
        Assert.False(Find("MainGui").active);
        string time = Text("time");
        // With Time.timeScale at 0, every frame's deltaTime is 0, so the timer text holds.
        Game.Do("wait 3");
        Assert.Equal(time, Text("time"));
        Game.Do("status.OnResume");
        Assert.False(Find("GamePausep").active);
        Assert.True(Find("MainGui").active);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void NextFromLevel2OpensLevel3AfterTheDelay()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // A culture with a decimal comma checks that level names still parse and print with a dot.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Open("World1");
        Game.Do("LevelSelectScript.Selectlevel 1.2");
        Game.Do("trigger Finish");
        Game.Do("status.OnNext");
        Assert.True(Find("Loading").active);
        Assert.Contains("Banner shown", output.ToString());
        // Eleven seconds covers the delay before the next level loads.
        Game.Do("wait 11");
        Assert.Equal("Level1.3", Application.loadedLevelName);
        Assert.Equal("1.3", PlayerPrefs.GetString("PlayLevel"));
        // From 1.9, the next level is 1.10, not 2.0, because the part after the dot counts as a
        // whole number.
        PlayerPrefs.SetString("PlayLevel", "1.9");
        Game.Do("status.OnNext");
        Game.Do("wait 11");
        Assert.Equal("1.10", PlayerPrefs.GetString("PlayLevel"));
        CultureInfo.CurrentCulture = culture;
    }

    [Fact]
    public void RestartReloadsTheLevelAfterTheDelay()
    {
        Open("Level1.1");
        status before = Object.FindObjectOfType<status>();
        Game.Do("status.OnRestart");
        // The same status object shows that the reload has not happened yet.
        Assert.Same(before, Object.FindObjectOfType<status>());
        Game.Do("wait 11");
        Assert.Equal("Level1.1", Application.loadedLevelName);
        Assert.NotSame(before, Object.FindObjectOfType<status>());
    }

    [Fact]
    public void TheLoaderOpensTheSceneAskedFor()
    {
        // This loads the splash without a frame, so its loader exists but has not started.
        Engine.Load(0);
        restartscript loader = Object.FindObjectOfType<restartscript>();
        Game.Step();
        Assert.Equal("MainMenu", Application.loadedLevelName);
        // Index 2 is World1 in the build list.
        loader.selectlevel(2);
        Game.Step();
        Assert.Equal("World1", Application.loadedLevelName);
    }

    [Fact]
    public void TheMenuCameraCirclesTheSpawner()
    {
        Transform camera = Find("Camera").transform, pivot = Find("spawner").transform;
        Vector3 start = camera.position;
        Game.Do("wait 1");
        Assert.NotEqual(start, camera.position);
        // The two distances must agree to one decimal place.
        Assert.Equal(Distance(start, pivot.position), Distance(camera.position, pivot.position), 1);
    }

    [Fact]
    public void TheEndSceneLinksAndGoesHome()
    {
        // Level1.7 holds only the EndScript.
        Open("Level1.7");
        Game.Do("EndScript.moregames");
        Game.Do("EndScript.share");
        Assert.Contains("Open URL https://play.google.com/store/apps/dev?id=", output.ToString());
        Assert.Contains("Analytics event: More Games From Level 9", output.ToString());
        Assert.Contains("Share: 4x4 Extreme Trucks Training", output.ToString());
        Game.Do("EndScript.OnHome");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void MenuLinksOpenAndQuitEnds()
    {
        Game.Do("CarSpawner.rateus");
        Game.Do("CarSpawner.moregames");
        Game.Do("CarSpawner.share");
        Assert.Contains("Open URL https://play.google.com/store/apps/details?id=com.example.offroadgame", output.ToString());
        Assert.Contains("Open URL https://play.google.com/store/apps/dev?id=DEVELOPER_ID", output.ToString());
        Assert.Contains("Share: 4x4 Extreme Trucks Training", output.ToString());
        Game.Do("CarSpawner.quityes");
        // quityes ends in Application.Quit, which sets the flag that stops Main's loop.
        Assert.True(Engine.quit);
    }

    [Fact]
    public void AdsAndEventsGoThroughTheirServices()
    {
        Open("Level1.1");
        // The 3 matches Level1.1's build index.
        Assert.Contains("Analytics event: level name 3", output.ToString());
        Game.Do("status._GamePause");
        Assert.Contains("Interstitial shown", output.ToString());
        Game.Do("status.OnHome");
        Assert.Contains("Banner shown", output.ToString());
        // The banner is destroyed when the delayed trip home runs.
        Game.Do("wait 11");
        Assert.Contains("Banner destroyed", output.ToString());
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }
}
