/*
 * Drives a Game through the text commands a player would type, and checks the report lines it
 * returns, the static MainMenu.Mode and which named objects are shown. The constructor wipes the
 * saved TaskCompleted and the mode before building a Game. Play swaps in a new Game at a chosen
 * save and mode, which goes through Continue into the game scene. Engine, PlayerPrefs and
 * MainMenu.Mode are static and shared by all cases, and the assembly attribute keeps cases from
 * running in parallel. Many assertions match several lines joined by newlines, so they rest on
 * Note's order: log lines first, then changes object by object.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of ../shared/jobs.md, then the rules they rest on. Each starts at a freshly loaded
// menu with an empty save in normal mode, and plays through the example's own commands.
public class JobTests
{
    Game game;

    public JobTests()
    {
        // Game's constructor clears the engine log, so this delete's log line never reaches a
        // report.
        PlayerPrefs.DeleteKey("TaskCompleted");
        MainMenu.Mode = 0;
        game = new Game();
    }

    /// <summary>
    /// Joins the reports of all commands; a bad command adds an unknown line instead of failing.
    /// </summary>
    string Do(params string[] commands) => string.Join("\n", commands.SelectMany(game.Do));

    /// <summary>
    /// Each look stands the rigs 2 units short of the thing, facing it, before the pick click.
    /// </summary>
    string Pick(params string[] things) => Do(things.SelectMany(thing => new[] { "look " + thing, "click PickButtonDown" }).ToArray());

    // The game scene at a save, in a mode, through the menu's Continue.
    string Play(int save = 0, float mode = 0)
    {
        // Set before the Game is made, so the menu it builds already sees the save.
        PlayerPrefs.SetInt("TaskCompleted", save);
        MainMenu.Mode = mode;
        game = new Game();
        return Do("click OnContinueButton");
    }

    /// <summary>
    /// Single throws when no object or several objects have the name.
    /// </summary>
    static bool Shown(string name) => Engine.Objects.Single(o => o.name == name).activeSelf;

    /// <summary>
    /// Each fragment may appear anywhere in the report, unlike one Contains over a joined block,
    /// which fixes their order.
    /// </summary>
    static void Sees(string said, params string[] lines) => Assert.All(lines, line => Assert.Contains(line, said));

    [Fact]
    public void MenuOpensWithContinueOnlyForASave()
    {
        Assert.True(Shown("MenuPanel"));
        Assert.All(new[] { "OptionPanel", "VRpanel", "loading", "helpPanel", "PurchaseRestoreButton", "ContinueButton" },
            name => Assert.False(Shown(name)));
        // The save is set after the first menu was built, so a new Game builds a menu that sees
        // it.
        PlayerPrefs.SetInt("TaskCompleted", 1);
        game = new Game();
        Assert.True(Shown("ContinueButton"));
    }

    [Fact]
    public void NewGameStartsAtTask1()
    {
        PlayerPrefs.SetInt("TaskCompleted", 3);
        // The click's own report gives the delete, the sound and the panel changes; scene 1 loaded
        // follows from the next frame's log.
        Assert.Contains("save TaskCompleted deleted\nsound button\nMenuPanel hidden\nloading shown\nscene 1 loaded", Do("click OnNewGameButton"));
        Assert.True(Shown("Task1"));
        Assert.False(Shown("Task4"));
    }

    [Fact]
    public void ContinueLoadsTheGame()
    {
        PlayerPrefs.SetInt("TaskCompleted", 2);
        Assert.Contains("sound button\nMenuPanel hidden\nloading shown\nscene 1 loaded", Do("click OnContinueButton"));
        Assert.True(Shown("Task3"));
    }

    [Fact]
    public void PanelsOneAtATime()
    {
        Assert.Contains("MenuPanel hidden\nOptionPanel shown", Do("click OnOptionButton"));
        Assert.Contains("OptionPanel hidden\nVRpanel shown", Do("click OnVRButton"));
        Assert.Contains("helpPanel shown", Do("click OnHelpButton"));
        Assert.Contains("MenuPanel shown\nVRpanel hidden\nhelpPanel hidden", Do("click OnBackButton"));
    }

    [Fact]
    public void SliderSetsTheMode()
    {
        Assert.Contains("sound button", Do("slide 1"));
        Assert.Equal(1f, MainMenu.Mode);
        Do("slide 0");
        Assert.Equal(0f, MainMenu.Mode);
    }

    [Fact]
    public void ExitAsksFirst()
    {
        Assert.Contains("MenuPanel hidden\nexitPanel shown", Do("click OnQuitButton"));
        Assert.Contains("MenuPanel shown\nexitPanel hidden", Do("click OnExitNoButton"));
        Assert.Contains("exitPanel shown", Do("key escape"));
        Assert.Contains("quit", Do("click OnExitYesButton"));
        Assert.True(Engine.Quitting);
    }

    [Fact]
    public void InstallPromptComesBackAndEachStoreButtonOpensItsAddress()
    {
        // Wait 11.9 runs 119 frames without the prompt, and wait 0.1 runs one more, in which it
        // appears.
        Assert.DoesNotContain("gameInstall shown", Do("wait 11.9"));
        Assert.Contains("gameInstall shown", Do("wait 0.1"));
        Assert.Contains("gameInstall hidden", Do("click CloseButton"));
        Assert.Contains("gameInstall shown", Do("wait 12"));
        var stores = typeof(RateUs).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
            .Where(method => method.Name != "CloseButton").Select(method => Do("click " + method.Name)).ToList();
        // Counts distinct reports that start with a market address, so four store buttons must
        // open four different ones.
        Assert.Equal(4, stores.Distinct().Count(said => said.StartsWith("open market://")));
    }

    [Fact]
    public void RigFollowsTheMode()
    {
        Assert.Contains("XR device None\nXR enabled True", Play(mode: 0));
        Assert.True(Shown("normal_Player") && Shown("mobileUI") && Shown("PlayerDashBoard") && !Shown("VR_Player"));
        Assert.Contains("XR device cardboard\nXR enabled True", Play(mode: 1));
        Assert.True(!Shown("normal_Player") && !Shown("mobileUI") && !Shown("PlayerDashBoard") && Shown("VR_Player"));
    }

    [Fact]
    public void ResumesAtTheSavedTaskAndPlace()
    {
        // Written as Vector3.ToString gives them, so 11.699 keeps its three decimals.
        var places = new[] { "(0.0, 2.2, 20.0)", "(11.699, 2.2, -6.0)", "(16.0, 2.2, -2.0)", "(18.0, -4.0, -10.0)", "(8.0, 2.2, -2.0)", "(5.0, -4.0, -16.0)" };
        for (int save = 0; save <= 5; save++)
        {
            // A newly built rig is reported only by its position, so this line shows where the
            // save put it.
            Assert.Contains($"normal_Player at {places[save]}\nVR_Player at {places[save]}", Play(save));
            // Exactly the task after the save is shown.
            for (int task = 1; task <= 6; task++) Assert.Equal(task == save + 1, Shown("Task" + task));
        }
    }

    [Fact]
    public void PhotoOpensTheDoorThirtySecondsLater()
    {
        Play();
        Sees(Pick("Photo"), "sound PaperPick\nchildEvilShadow shown", "Photo destroyed");
        // No save line appears for 29.8 seconds after the pick; then the save and the door come
        // within the next two frames.
        Assert.DoesNotContain("save", Do("wait 29.8"));
        Assert.Contains("save TaskCompleted=1\nanimator door1 Open=True\nsound doorOpen\nTask1 hidden\nTask2 shown\nchildEvilShadow hidden", Do("wait 0.2"));
    }

    [Fact]
    public void DoorTriggersOpenOrShutOnce()
    {
        Play();
        Assert.Contains("animator door1 Open=True\nsound doorOpen", Do("walk doorTrigger1"));
        // The trigger is gone within four seconds.
        Assert.Contains("doorTrigger1 destroyed", Do("wait 4"));
        Assert.Contains("animator door2 Shut\nanimator door2 Open=False\nsound doorShut", Do("walk doorTrigger2"));
        // Walking off and back onto door 2's trigger animates nothing, so each trigger acts once.
        Assert.DoesNotContain("animator", Do("walk Photo", "walk doorTrigger2"));
    }

    [Fact]
    public void LeavingTheRoomInTimeSavesTask2()
    {
        Play(1);
        // Leaves the room after 7.5 seconds, before the 8 that the next case shows to be deadly.
        Do("walk room", "wait 7.5");
        Sees(Do("walk Task1"), "save TaskCompleted=2", "Task2 hidden\nTask3 shown", "room destroyed");
        // The scare that staying would cause does not come later.
        Assert.DoesNotContain("JumpScare", Do("wait 8"));
    }

    [Fact]
    public void StayingInTheRoomKillsAndRestarts()
    {
        Play(1);
        Sees(Do("walk room", "wait 8"), "sound JumpScare\nanimator fadeImage_VR Fade\nanimator fadeImage_Normal Fade", "deadImage_VR shown\ndeadImage_Normal shown");
        // Three seconds after the death, the game scene reloads at the same task.
        Assert.Contains("scene 1 loaded", Do("wait 3"));
        Assert.True(Shown("Task2"));
    }

    [Fact]
    public void TvThenRemote()
    {
        Play(2);
        Sees(Pick("TV"), "print TV", "TVglow shown", "remote shown");
        Sees(Pick("remote"), "sound stopped TVglow", "dummyTrigger1 shown", "TVglow texture EvilrockingChair", "remote collider off\nremote renderer off");
    }

    [Fact]
    public void FivePaperPiecesLeadToTask5()
    {
        Play(3);
        Sees(Pick("photo1"), "sound PaperPick", "piece0 shown", "photo1 destroyed");
        // The fifth piece saves task 4 and reloads the scene, which then shows task 5.
        Sees(Pick("photo2", "photo3", "photo4", "photo6"), "piece1 shown", "piece2 shown", "piece3 shown", "piece4 shown", "save TaskCompleted=4", "scene 1 loaded");
        Assert.True(Shown("Task5"));
    }

    [Fact]
    public void EachPhoneAnswersOnce()
    {
        Play(4);
        Sees(Pick("TelePhone1"), "sound stopped TelePhone1\nsound TelePhone2", "TelePhone1 collider off", "door7 shown\nDdoor7 hidden");
        Sees(Pick("TelePhone2"), "sound stopped TelePhone2", "TelePhone2 collider off", "Task5doneTrig shown", "door6 shown\nDdoor6 hidden\ndoor7 hidden\nDdoor7 shown");
        // Once both phones are answered, further picks make no sound at all.
        Assert.DoesNotContain("sound", Pick("TelePhone1", "TelePhone2"));
    }

    [Fact]
    public void Task5DoneSavesTask5()
    {
        Play(4);
        Pick("TelePhone1", "TelePhone2");
        Sees(Do("walk Task5doneTrig"), "save TaskCompleted=5", "Task5 hidden\nTask6 shown");
    }

    [Fact]
    public void EvilFigureOnlyForOneWhoKeepsLooking()
    {
        Play(5);
        // A one-second look broken by six seconds elsewhere shows nothing, while five unbroken
        // seconds bring the figure.
        Assert.DoesNotContain("evilStanding", Do("look EvilPhoto", "wait 1", "look Photo", "wait 6"));
        Assert.Contains("evilStanding shown", Do("look EvilPhoto", "wait 5"));
    }

    [Fact]
    public void MirrorEndsTheGameInEitherMode()
    {
        Play(5);
        // Looking at the mirror ends the game and deletes the save.
        Sees(Do("look mirror", "wait 5"), "save TaskCompleted deleted", "crack shown\nVRend shown", "mirror collider off");
        Assert.Contains("theEnd shown", Do("wait 5"));
        Play(5, 1);
        // In VR mode the same ending leaves the device and returns to the menu instead.
        Assert.Contains("XR device None\nscene 0 loaded", Do("look mirror", "wait 10"));
    }

    [Fact]
    public void PauseAndPlay()
    {
        Play();
        Assert.Contains("PausePanel shown\nButtons_Panel hidden\nPlayerControls hidden", Do("click OnPauseButton"));
        Assert.Contains("PausePanel hidden\nButtons_Panel shown\nPlayerControls shown", Do("click OnPlayButton"));
        // The pause button toggles the panel.
        Assert.Contains("PausePanel shown", Do("button pause"));
        Assert.Contains("PausePanel hidden", Do("button pause"));
    }

    [Fact]
    public void SettingsOverHiddenControls()
    {
        Play();
        Assert.Contains("PlayerControls hidden\nOptionsMenu shown", Do("click OnSettingsButton"));
        Assert.Contains("PlayerControls shown\nOptionsMenu hidden", Do("click OnSettingsCloseButton"));
    }

    [Fact]
    public void EscapeFromVrAndHomeReturnToTheMenuInNormalMode()
    {
        Play(mode: 1);
        Assert.Contains("XR device None\nscene 0 loaded", Do("key escape"));
        // Leaving VR also resets the mode to normal.
        Assert.Equal(0f, MainMenu.Mode);
        Play(mode: 1);
        Assert.Contains("XR device None\nscene 0 loaded", Do("click OnHomeButton"));
        Assert.Equal(0f, MainMenu.Mode);
    }

    [Fact]
    public void RestartReloadsTheLastSaveInTheMode()
    {
        Play(2, 1);
        Sees(Do("click OnRestartButton"), "XR device cardboard", "scene 1 loaded");
        Assert.True(Shown("Task3"));
    }

    [Fact]
    public void SoundZonePlaysOnlyWithThePlayerInside()
    {
        Play();
        Assert.Contains("soundZone audio on", Do("walk soundZone"));
        Assert.Contains("soundZone audio off", Do("walk Photo"));
    }

    [Fact]
    public void PatrolMovesAtItsSpeedFacingItsWay()
    {
        Play();
        var patrol = Engine.Objects.Single(o => o.name == "patroller").GetComponent<Patrol>();
        var before = patrol.transform.position;
        // Frames already run by the constructor and Continue may have moved the patroller, so it
        // need only be within 0.6 of some point.
        Assert.Contains(patrol.patrolPoints, point => (point.position - before).magnitude <= 0.6f);
        Do("wait 0.5");
        var moved = patrol.transform.position - before;
        var facing = patrol.transform.rotation * Vector3.forward;
        // At speed 2, the 5 frames of 0.5 seconds give the 1 unit expected.
        Assert.Equal(1f, moved.magnitude, 3);
        // A dot product above 0.9 keeps the facing within about 26 degrees of the direction moved.
        Assert.True(facing.x * moved.x + facing.y * moved.y + facing.z * moved.z > 0.9f);
    }

    [Fact]
    public void SliderValueNeitherZeroNorOnePicksNoRigAndNoDevice()
    {
        Do("slide 0.5");
        // A slider at 0.5 matches neither mode, so no XR line is logged and both rigs stay shown.
        Assert.DoesNotContain("XR", Do("click OnNewGameButton"));
        Assert.True(Shown("normal_Player") && Shown("VR_Player"));
    }

    [Fact]
    public void PaperPieceWithAnotherNameStillCounts()
    {
        Play(3);
        Assert.Contains("save TaskCompleted=4", Pick("photo5", "photo1", "photo2", "photo3", "photo4"));
        // Photo5 fills no slot, so with photo6 unpicked the last slot stays hidden.
        Assert.False(Shown("piece4"));
    }

    [Fact]
    public void NonPlayerPassingADoorTriggerDoesNothing()
    {
        Play();
        // The patroller, which is not tagged Player, has 15 seconds to pass door 2's trigger,
        // which stands on its last point, without any door moving.
        Assert.DoesNotContain("animator", Do("wait 15"));
        Assert.Contains("animator door2 Shut", Do("walk doorTrigger2"));
    }

    [Fact]
    public void ContinueHiddenAfterTheGameEnds()
    {
        Play(5);
        Do("look mirror", "wait 10", "click OnHomeButton");
        // The ending deleted the save, so the menu shows no Continue.
        Assert.False(Shown("ContinueButton"));
    }
}
