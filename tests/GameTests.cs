// Each test lays the level out through the console host and plays it with its commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in holds static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    readonly StringWriter output = new StringWriter();

    void Open(string level)
    {
        // Redirected on each Open so Said sees only this test's output.
        Console.SetOut(output);
        // PlayerPrefs is static in the stub, so a level recorded by an earlier test would
        // otherwise remain.
        PlayerPrefs.DeleteAll();
        Program.Open(level);
    }

    // What was printed since the last call.
    string Said()
    {
        string said = output.ToString();
        // Clearing makes each call return only what was printed since the previous one.
        output.GetStringBuilder().Clear();
        return said;
    }

    /// <summary>
    /// Only active texts are found, so the template under the inactive Prefabs object is never
    /// counted.
    /// </summary>
    static string[] Bubbles() =>
        Object.FindObjectsOfType<Text>().Where(t => t.gameObject.name == "Speech text").Select(t => t.text).ToArray();

    /// <summary>
    /// Instantiate names copies with "(Clone)", so the vase template itself is not counted.
    /// </summary>
    static int Spawned() => Object.FindObjectsOfType<Transform>().Count(t => t.gameObject.name == "Vase(Clone)");

    static Transform EndScreenScore(GameObject screen) => screen.transform.Find("Panel/Vertical Container/Score text");

    [Fact]
    public void Sound_ThemesReplaceEachOtherOnTheLoopingSource_EffectsPlayOneVariant_UnknownNamesPlayNothing()
    {
        Open("Level1");
        AudioSource music = Object.FindObjectOfType<SoundManagerScript>().GetComponent<AudioSource>();
        Program.Run("sound level1music");
        Program.Run("sound menuTheme");
        Assert.Equal("Music_MenuTheme", music.clip.name);
        Assert.True(music.loop);
        Said();
        Program.Run("sound break");
        // Exactly one line, naming one of the listed clips.
        Assert.Matches(@"^Sound: (Wood_Break_0[146]|Ceramic_Smash_0[24])\n$", Said());
        Program.Run("sound Flick");
        Program.Run("sound thunder");
        // Both names play and print nothing.
        Assert.Equal("", Said());
    }

    [Fact]
    public void Swing_TriggersTheAnimationAndAFlick()
    {
        Open("Level1");
        Said();
        Program.Run("swing");
        // The trigger line comes before the flick sound.
        Assert.Matches(@"^Trigger swing on Mage\nSound: Mage_Wand_Flick[123]\n$", Said());
    }

    [Fact]
    public void Trail_FollowsTheHeldMouse_AndIsClearedOnRelease()
    {
        Open("Level1");
        TrailRenderer trail = Object.FindObjectOfType<TrailRenderer>();
        Program.Run("press 400 300");
        Program.Run("move 460 360");
        // Screen (400, 300) is the world origin and each 60 pixels one unit: (460 - 400) / 60 = 1
        // on x and (360 - 300) / 60 = 1 on y.
        Assert.Equal(new[] { new Vector3(0, 0, 0), new Vector3(1, 1, 0) }, trail.points);
        Program.Run("release");
        Program.Run("move 100 100");
        Assert.False(trail.emitting);
        // Release stops emitting and clears the points, so moving afterwards adds none.
        Assert.Empty(trail.points);
        Program.Run("press 340 300");
        // Pressing again starts a fresh trail at (340 - 400) / 60 = -1.
        Assert.Equal(new[] { new Vector3(-1, 0, 0) }, trail.points);
    }

    [Fact]
    public void Speech_OpensWithTheFirstLinesInOrder_ThenRandomLinesNeverTwiceInARow()
    {
        Open("Level1");
        SpeechBubbleGenerator speech = Object.FindObjectOfType<SpeechBubbleGenerator>();
        // 1.9 seconds is 95 frames, before the first bubble is due.
        Program.Run("wait 1.9");
        Assert.Empty(Bubbles());
        for (int line = 0; line < speech.maxDialoguesAtStart; line++)
        {
            Program.Run("wait " + speech.dialogueTime);
            Assert.Equal(new[] { speech.dialogues[line] }, Bubbles());
        }
        // After the opening lines, no bubble stays on.
        Program.Run("wait " + speech.dialogueTime);
        Assert.Empty(Bubbles());

        Said();
        Program.Run("wait 60");
        // Each printed line is a path ending in Speech text, then ": " and the bubble's text; the
        // part after the first ": " is kept.
        string[] said = Said().Split('\n').Where(l => l.Contains("Speech text: ")).Select(l => l.Split(": ")[1]).ToArray();
        Assert.True(said.Length > 5);
        Assert.All(said, line => Assert.Contains(line, speech.dialogues.Skip(speech.maxDialoguesAtStart)));
        // Zip pairs each line with the one before it.
        Assert.All(said.Skip(1).Zip(said), pair => Assert.NotEqual(pair.First, pair.Second));

        // With no lines beyond the opening ones, no random bubble follows.
        Open("Level1");
        speech = Object.FindObjectOfType<SpeechBubbleGenerator>();
        // With only the opening lines, the pool for random bubbles is empty.
        speech.dialogues = speech.dialogues.Take(speech.maxDialoguesAtStart).ToArray();
        Program.Run("wait 30");
        Assert.Empty(Bubbles());
    }

    [Fact]
    public void ScoreAndLives_ShowTheSums_AndEverySecondMissCostsALife()
    {
        Open("Level1");
        Program.Run("score 5");
        Program.Run("score 7");
        // 5 + 7 = 12.
        Assert.Equal("12", UIController.Instance.scoreText.text);
        Program.Run("miss");
        // A first miss leaves the three starting lives.
        Assert.Equal("3", UIController.Instance.livesText.text);
        Said();
        Program.Run("miss");
        Assert.Equal("2", UIController.Instance.livesText.text);
        // The lost life shows as the lives text's LossLife trigger, ahead of anything else
        // printed.
        Assert.StartsWith("Trigger LossLife on Lives text\n", Said());
    }

    [Fact]
    public void LevelButtons_NextLevelRetryAndMenu_ReloadTheScene()
    {
        Open("Level1");
        UIController first = UIController.Instance;
        Program.Run("score 5");
        Program.Run("wait 60");
        Program.Run("click Next level");
        Assert.Equal("Level2", LevelInfo.Instance.LevelName);
        // The old UIController was destroyed with its scene and so compares equal to null.
        Assert.True(first == null);
        Assert.Equal(("0", "3"), (UIController.Instance.scoreText.text, UIController.Instance.livesText.text));

        // Six misses cost three lives, one for every second miss, which ends the game and shows
        // the lose screen with its Retry button.
        for (int miss = 0; miss < 6; miss++) Program.Run("miss");
        UIController second = UIController.Instance;
        Program.Run("click Retry");
        Assert.Equal("Level2", LevelInfo.Instance.LevelName);
        Assert.True(second == null);
        Assert.Equal(3, UIController.Instance.lives);

        // 61 seconds passes the 60 second duration, so the win screen with its Menu button is
        // shown.
        Program.Run("wait 61");
        Program.Run("click Menu");
        Assert.Equal("Menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // The host lays nothing out for a scene named Menu.
        Assert.True(UIController.Instance == null);

        Open("Level3");
        Program.Run("wait 60");
        // On Level3 the win screen's Next level button cannot be used, so the click finds no
        // button and the level stays.
        Assert.False(UIController.Instance.nextLevelButton.interactable);
        Program.Run("click Next level");
        Assert.Equal("Level3", LevelInfo.Instance.LevelName);
    }

    [Fact]
    public void Win_AfterTheLevelDuration_ShowsTheScoreAndRecordsTheLevel()
    {
        Open("Level2");
        WinLoseHandler handler = Object.FindObjectOfType<WinLoseHandler>();
        Program.Run("score 9");
        // One second short of the duration.
        Program.Run("wait " + (handler.levelDuration - 1));
        Assert.False(handler.WinScreen.activeSelf);
        Program.Run("wait 1");
        Assert.True(handler.WinScreen.activeSelf);
        Assert.Equal("9", EndScreenScore(handler.WinScreen).GetComponent<Text>().text);
        // Winning records the level as completed with the value 1.
        Assert.Equal(1, PlayerPrefs.GetInt("Level2", 0));
        Assert.Contains("Sound: Win_Sound\nLevel2 was completed: 1\nCursor: Menu cursor\n", Said());
        Assert.Equal("Menu cursor", Cursor.current.name);
        int spawned = Spawned();
        Program.Run("wait 20");
        Assert.True(spawned > 0);
        // Copies were spawned during play, and none are added once the game is won.
        Assert.Equal(spawned, Spawned());
    }

    [Fact]
    public void Lose_AtZeroLives_ShowsTheScoreAndStopsTheSpawners()
    {
        Open("Level1");
        WinLoseHandler handler = Object.FindObjectOfType<WinLoseHandler>();
        // Five seconds let the spawner, with its four second interval, make a copy before the game
        // ends.
        Program.Run("wait 5");
        Program.Run("score 3");
        // Misses two and four each cost a life, leaving one.
        for (int miss = 0; miss < 5; miss++) Program.Run("miss");
        Assert.False(handler.LoseScreen.activeSelf);
        Program.Run("miss");
        Assert.True(handler.LoseScreen.activeSelf);
        Assert.False(handler.WinScreen.activeSelf);
        Assert.Equal("3", EndScreenScore(handler.LoseScreen).GetComponent<Text>().text);
        Assert.Contains("Sound: Lose_Sound\nCursor: Menu cursor\n", Said());
        int spawned = Spawned();
        Program.Run("wait 10");
        // Losing stops the spawner as well, so the count of copies holds.
        Assert.Equal(spawned, Spawned());
    }
}
