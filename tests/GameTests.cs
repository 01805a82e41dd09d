/*
 * Plays the scene that Program builds, one 0.02 s frame at a time, feeding keys through
 * Engine.Frame. It checks the title, story, typing, results and restart flows, plus a few scoring
 * rules. Each test gets a fresh instance whose constructor rebuilds the scene. The helpers below
 * turn keys and waits into frames and read texts by object name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of the game, played on the start's scene through the engine's frame as the start plays
/// it, then the rules that those jobs rest on.
/// </summary>
public class GameTests
{
    public GameTests()
    {
        // Open sends OnDisable to the previous test's scene before rebuilding, which can save
        // values. The prefs are therefore wiped afterwards, so every test starts with no best
        // score and no story-seen flag.
        Program.Open();
        PlayerPrefs.DeleteAll();
    }

    [Fact]
    public void SpaceOnTheTitleFadesItOutScrollsTheBackgroundsAndStartsTheStory()
    {
        Press(" ");
        bool blinked = false;
        // 45 frames is 0.9 s of game time, during which the prompt must blank at least once while
        // the title is still shown.
        for (int i = 0; i < 45; i++) {
            Press("");
            blinked |= Text("PressSpace") == string.Empty;
        }
        Assert.True(blinked);
        Assert.Contains("TitleText: Type 100 words", Program.Screen());
        WaitUntil(() => Program.Screen().Contains("Page1Line1: Page 1, line 1"));
        Assert.DoesNotContain("TitleText", Program.Screen());

        bool looped = false;
        // 3000 frames is 60 s. A rise in Layer1's y between two frames shows that its position
        // jumped back up at least once.
        for (int i = 0; i < 3000; i++) {
            float before = Find("Layer1").transform.position.y;
            Press("");
            looped |= Find("Layer1").transform.position.y > before;
        }
        Assert.True(looped);
        Assert.InRange(Find("Background").transform.position.y, -17.05f, -17f);
    }

    [Fact]
    public void DeleteOnTheTitleWipesTheBestScoreAndTheStorySeenFlag()
    {
        PlayerPrefs.SetInt("highscore", 500);
        PlayerPrefs.SetInt("skip", 1);
        Press(((char)KeyCode.Delete).ToString());
        Assert.Equal(0, PlayerPrefs.GetInt("highscore", 0));
        Assert.Equal(0, PlayerPrefs.GetInt("skip", 0));
    }

    [Fact]
    public void StoryPagesShowInTurnThenTheMusicStarAndTypingScreenFollow()
    {
        Press(" ");
        List<string> shown = new List<string>();
        WaitUntil(() => {
            // Each frame adds names not seen before, taking the part of every line before its
            // first colon and dropping the empty piece after the final newline, so shown keeps
            // first-appearance order.
            shown.AddRange(Program.Screen().Split('\n').Select(l => l.Split(':')[0]).Where(n => n != "" && !shown.Contains(n)));
            return shown.Contains("Word");
        });
        // SkipPrompt is in the filter, so its absence shows that the first play, with no
        // story-seen flag, goes through every page.
        Assert.Equal(new[] { "TitleText", "Page1Line1", "Page1Line2", "Page2Line1", "Page2Line2", "Word" },
            shown.Where(n => n == "TitleText" || n.StartsWith("Page") || n == "Word" || n == "SkipPrompt"));
        Wait(5f);
        AssertGameStarted();
        Assert.Equal(0.7f, Find("NextWord").GetComponent<TextMesh>().color.a, 0.015f);
        Assert.Equal(0.5f, Find("SecondNextWord").GetComponent<TextMesh>().color.a, 0.015f);
    }

    [Fact]
    public void ClosingSavesTheStorySeenFlagAndTheSkipPromptSkipsEveryPage()
    {
        // Quit on the freshly built scene sends OnDisable before any Start, yet the flag is still
        // saved; the scene keeps running afterwards.
        Engine.Quit();
        Assert.Equal(1, PlayerPrefs.GetInt("skip", 0));
        Press(" ");
        WaitUntil(() => Program.Screen().Contains("SkipPrompt: Press space to skip"));
        Press(" ");
        // The assertion runs every frame, so Page2 must never appear while skipping.
        WaitUntil(() => {
            Assert.DoesNotContain("Page2", Program.Screen());
            return Program.Screen().Contains("Word: ");
        });
        Wait(5f);
        AssertGameStarted();
        Assert.DoesNotContain("SkipPrompt", Program.Screen());
    }

    [Fact]
    public void TypingMarksEachLetterAndScoresAWordByItsLettersAndCombo()
    {
        PlayerPrefs.SetInt("highscore", 777);
        // A list with LF line endings and a trailing newline.
        Find("UI").GetComponent<GamePlay>().list = new TextAsset("cat\ndog\nfox\nowl\nbee\n");
        // Replacing the list above works because UI is still inactive, so GamePlay has had no
        // Start yet.
        StartTyping();
        Assert.Equal("777", Text("BestScore"));
        string word = Text("Word");
        string next = Text("NextWord");
        Press(word.Substring(0, 1));
        Assert.Equal("<color=purple>" + word[0] + "</color>" + word.Substring(1), Text("Word"));
        // A wrong key marks the current letter red without moving on, which is why TypeWord below
        // starts from word[1].
        Press("#");
        Assert.Equal("<color=purple>" + word[0] + "</color><color=red>" + word[1] + "</color>" + word.Substring(2), Text("Word"));
        Press("");
        Assert.Equal("0x", Text("Combo"));

        TypeWord(word.Substring(1));
        Press("");
        Assert.Equal(next, Text("Word"));
        Assert.Equal("1x", Text("Combo"));
        Assert.Equal("99", Text("WordsLeft"));
        Assert.Equal(0.99f, Find("Lighting").GetComponent<Light>().intensity, 0.0001f);
        string second = Text("Word");
        TypeWord(second);
        Press("");
        // Each word scores 5 a letter times the combo it reaches, so two 3-letter words give 5*3*1
        // + 5*3*2 = 45.
        Assert.Equal((5 * word.Length + 5 * second.Length * 2).ToString(), Text("Score"));
        Assert.NotEqual(string.Empty, Text("NextWord"));
        Assert.NotEqual(string.Empty, Text("SecondNextWord"));
    }

    [Fact]
    public void ResultsCountUpToTheFinalScoreAndSaveANewBest()
    {
        PlayToResults();
        int seconds = int.Parse(Text("TimeValue"));
        int wpm = int.Parse(Text("WpmValue"));
        // One wrong key costs 50 and each WPM point adds 100. For example, 50 s gives wpm
        // 100*60/50 = 120 and a bonus of 12000.
        int final = int.Parse(Text("ScoreValue")) + wpm * 100 - 50;
        Assert.Equal(100 * 60 / seconds, wpm);
        Assert.Equal("1", Text("ErrorsValue"));
        // The best is already saved before the count-up reaches the final score.
        Assert.Equal(final, PlayerPrefs.GetInt("highscore", 0));
        WaitUntil(() => Text("FinalScore") == final.ToString());
        Assert.Equal((wpm * 100).ToString(), Text("WpmBonus"));
        Assert.Equal("50", Text("ErrorPenalty"));
        Assert.Contains("NewHighScore: New high score!", Program.Screen());
        Assert.DoesNotContain("Word: ", Program.Screen());
        Assert.True(Find("Star").transform.position.y >= 20);
    }

    [Fact]
    public void SpaceOnTheResultsRestartsWithTheNewBestAndTheSkipPrompt()
    {
        PlayToResults();
        Press(" ");
        WaitUntil(() => Program.Screen().Contains("PressSpace: Press space"));
        Press(" ");
        WaitUntil(() => Program.Screen().Contains("SkipPrompt: Press space to skip"));
        Press(" ");
        WaitUntil(() => Program.Screen().Contains("Word: "));
        Assert.Equal(PlayerPrefs.GetInt("highscore", 0).ToString(), Text("BestScore"));
    }

    [Fact]
    public void AFinalScoreEqualToTheBestIsNotSaved()
    {
        // FadeIn is called on the never-started GameOver. No new-best banner appears, and the
        // stored best stays at the 0 left by DeleteAll.
        Find("GameOver").GetComponent<GameOverScreen>().FadeIn(0, 10, 900, 900, 0);
        Assert.False(Find("NewHighScore").activeInHierarchy);
        Assert.Equal(0, PlayerPrefs.GetInt("highscore", 0));
    }

    [Fact]
    public void ACountDownLandsOnItsTarget()
    {
        Find("GameOver").SetActive(true);
        // One frame lets the newly active GameOver behaviours run Start before ChangeScore is
        // called.
        Press("");
        Find("FinalScore").GetComponent<addScore>().ChangeScore(100, 37, 25);
        Wait(0.2f);
        Assert.Equal("37", Text("FinalScore"));
    }

    private static void AssertGameStarted()
    {
        AudioManager audio = Find("Audio").GetComponent<AudioManager>();
        Assert.True(audio.menuAudio.volume <= 0);
        Assert.Equal(0.2f, audio.gameAudio.volume);
        Assert.True(Find("Star").activeInHierarchy);
        // The star starts at y = -2, so being above 2.4 shows it has risen.
        Assert.True(Find("Star").transform.position.y > 2.4f);
        // This covers the own component of Backgrounds and those of its active children, which
        // makes all five layers.
        Assert.All(Find("Backgrounds").GetComponentsInChildren<gif_bg>(), b => Assert.Equal(0.03f, b.scrollVelocity));
    }

    /// <summary>
    /// Plays the title and the story through to the typing screen.
    /// </summary>
    private static void StartTyping()
    {
        Press(" ");
        WaitUntil(() => Program.Screen().Contains("Word: "));
    }

    /// <summary>
    /// Types the 100 words with one wrong key, and waits for the restart prompt.
    /// </summary>
    private static void PlayToResults()
    {
        StartTyping();
        string first = Text("Word");
        // The one wrong key comes before the first letter, which gives ErrorsValue 1.
        Press("#");
        TypeWord(first);
        for (int i = 1; i < 100; i++) {
            TypeWord(Text("Word"));
        }
        WaitUntil(() => Program.Screen().Contains("Reset: Press space to restart"));
    }

    /// <summary>
    /// Types a word, a key a frame.
    /// </summary>
    private static void TypeWord(string word)
    {
        foreach (char c in word) {
            Press(c.ToString());
        }
    }

    private static void Press(string keys)
    {
        // 0.02 s is exactly one fixed step, so each call runs one FixedUpdate and one Update with
        // these keys.
        Engine.Frame(0.02f, keys);
    }

    private static void Wait(float seconds)
    {
        // Float steps make the count approximate: Wait(5f) runs about 250 frames.
        for (float t = 0; t < seconds; t += 0.02f) {
            Press("");
        }
    }

    private static void WaitUntil(Func<bool> condition)
    {
        // The condition is checked before each frame, so no frame runs if it already holds; 10000
        // frames of 0.02 s make the 200 s limit.
        for (int frame = 0; !condition(); frame++) {
            Assert.True(frame < 10000, "the game did not get there in 200 s");
            Press("");
        }
    }

    private static GameObject Find(string name)
    {
        return Engine.objects.First(o => o.name == name);
    }

    private static string Text(string name)
    {
        return Find(name).GetComponent<TextMesh>().text;
    }
}
