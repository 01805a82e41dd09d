/*
 * Builds the game's scene from code and runs it in a terminal. Main has Open register and load the
 * scene. Each pass of its loop then reads the waiting keys, runs one Engine.Frame with the real
 * elapsed time, and redraws only when the text from Screen has changed. Build creates every
 * object, wires the behaviours' references to one another, and deactivates the parts that appear
 * later. Engine.objects is the shared state: each new GameObject appends itself, so Screen lists
 * texts in the order Build made them.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: builds the game's scene in code, as Unity would load it, and runs the frame loop in a
/// terminal, writing the visible text after each frame in which it changed.
/// </summary>
public static class Program
{
    public const string sceneName = "Game";
    private static bool closing;

    public static void Main()
    {
        // Cancelling keeps the process alive, so Ctrl+C ends the loop and Engine.Quit still sends
        // OnDisable to the active behaviours, which is how state such as the story-seen flag gets
        // saved.
        Console.CancelKeyPress += (sender, e) => {
            e.Cancel = true;
            closing = true;
        };
        Open();
        Stopwatch clock = Stopwatch.StartNew();
        string shown = null;
        while (!closing) {
            // All keys waiting since the last frame go into one string, a character each;
            // ReadKey(true) stops them being echoed onto the screen.
            string keys = string.Empty;
            while (Console.KeyAvailable) {
                keys += Key(Console.ReadKey(true));
            }
            // This time includes the 16 ms sleep. Engine.Frame splits it into 0.02 s FixedUpdate
            // steps and carries the rest, so 0.05 s gives two steps and keeps 0.01 s for the next
            // frame.
            float deltaTime = (float)clock.Elapsed.TotalSeconds;
            clock.Restart();
            Engine.Frame(deltaTime, keys);
            string screen = Screen();
            // shown starts null, so the first frame draws even an empty screen; later frames clear
            // the terminal only on a change.
            if (screen != shown) {
                Console.Clear();
                Console.Write(screen);
                shown = screen;
            }
            Thread.Sleep(16);
        }
        Engine.Quit();
    }

    /// <summary>
    /// Registers the scene and loads it.
    /// </summary>
    public static void Open()
    {
        Engine.AddScene(sceneName, Build);
        // LoadScene only records the name. At the end of the next frame the engine disables the
        // old scene's active behaviours, clears Engine.objects and runs Build, so calling Open
        // again replaces the whole scene.
        SceneManager.LoadScene(sceneName);
        // This frame performs the load, so the scene exists when Open returns; the new behaviours
        // get Start only on the frame after.
        Engine.Frame(0f, string.Empty);
    }

    /// <summary>
    /// One line `Name: text` for each visible text, in scene order.
    /// </summary>
    public static string Screen()
    {
        StringBuilder screen = new StringBuilder();
        foreach (GameObject o in Engine.objects) {
            TextMesh mesh = o.GetComponent<TextMesh>();
            // Inactive, fully transparent or empty texts are skipped, which keeps Build's alpha-0
            // texts and blank result rows off screen. mesh is false here when the object has no
            // TextMesh.
            if (mesh && o.activeInHierarchy && mesh.color.a > 0 && mesh.text != string.Empty) {
                screen.Append(o.name + ": " + mesh.text + "\n");
            }
        }
        return screen.ToString();
    }

    private static void Build()
    {
        GameObject title = new GameObject("Title");
        Text("TitleText", "Type 100 words", 1f, title);
        GameObject backgrounds = new GameObject("Backgrounds");
        // FindGameObjectWithTag returns the first active object with a tag, so lookups by tag
        // reach Backgrounds and Audio only while each is the first active object with its tag.
        backgrounds.tag = "GameController";
        GameObject[] layers = new GameObject[5];
        for (int i = 0; i < layers.Length; i++) {
            // Index 0 is the still Background, and 1 to 4 are Layer1 to Layer4 with scrollBG set.
            // All sit under Backgrounds, so GetComponentsInChildren on it finds all five.
            layers[i] = Child(i == 0 ? "Background" : "Layer" + i, backgrounds);
            gif_bg layer = layers[i].AddComponent<gif_bg>();
            layer.scrollBG = i > 0;
            layer.meshRenderer = layers[i].AddComponent<MeshRenderer>();
            layer.animationFrames = new Material[20];
            for (int frame = 0; frame < layer.animationFrames.Length; frame++) {
                layer.animationFrames[frame] = new Material();
            }
        }
        BlinkingText pressSpace = Prompt("PressSpace", "Press space", 1f);
        MenuController menu = new GameObject("Menu").AddComponent<MenuController>();

        GameObject stories = new GameObject("Stories");
        FadeStory page1 = Page(1, stories);
        FadeStory page2 = Page(2, stories);
        BlinkingText skipPrompt = Prompt("SkipPrompt", "Press space to skip", 0f);
        AudioManager audio = new GameObject("Audio").AddComponent<AudioManager>();
        audio.gameObject.tag = "AudioController";
        GameObject star = new GameObject("Star");
        star.AddComponent<StarScript>();
        star.transform.position = new Vector3(0, -2, 0);

        GameObject ui = new GameObject("UI");
        GamePlay game = ui.AddComponent<GamePlay>();
        FadeInUI fadeUI = ui.AddComponent<FadeInUI>();
        // These five texts are children of UI and go inactive with it. NextWord and SecondNextWord
        // have no parent, so only their empty text and zero alpha keep them off screen.
        game.wordText = Text("Word", string.Empty, 0f, ui);
        game.comboText = Text("Combo", string.Empty, 0f, ui);
        game.scoreText = Text("Score", string.Empty, 0f, ui);
        game.highScoreText = Text("BestScore", string.Empty, 0f, ui);
        game.wordValueText = Text("WordsLeft", string.Empty, 0f, ui);
        game.nextWordText = Text("NextWord", string.Empty, 0f, null);
        game.secondNextWord = Text("SecondNextWord", string.Empty, 0f, null);
        game.lighting = new GameObject("Lighting");
        game.lighting.AddComponent<Light>().intensity = 1f;

        GameObject gameOver = new GameObject("GameOver");
        GameOverScreen results = gameOver.AddComponent<GameOverScreen>();
        // rows and labels are parallel, 13 entries each. The indexes used below are 2 TimeValue, 4
        // ScoreValue, 6 WpmValue, 7 WpmBonus, 9 ErrorsValue, 10 ErrorPenalty and 12 FinalScore,
        // and a row with an empty label stays hidden until it is written.
        string[] rows = { "Results", "TimeLabel", "TimeValue", "ScoreLabel", "ScoreValue", "WpmLabel", "WpmValue", "WpmBonus",
            "ErrorsLabel", "ErrorsValue", "ErrorPenalty", "FinalLabel", "FinalScore" };
        string[] labels = { "Results", "Time", "", "Score", "", "WPM", "", "", "Errors", "", "", "Final score", "" };
        GameObject[] row = new GameObject[rows.Length];
        for (int i = 0; i < rows.Length; i++) {
            row[i] = Text(rows[i], labels[i], 0f, gameOver);
        }
        row[7].AddComponent<addScore>();
        row[10].AddComponent<addScore>();
        row[12].AddComponent<addScore>();
        // It is opaque and has no parent, so only the SetActive(false) below hides it.
        GameObject newHighScore = Text("NewHighScore", "New high score!", 1f, null);
        BlinkingText reset = Prompt("Reset", "Press space to restart", 0f);

        FadingText fadingText = title.AddComponent<FadingText>();
        fadingText.background = layers[0];
        fadingText.scrollingBackground1 = layers[1];
        fadingText.scrollingBackground2 = layers[2];
        fadingText.scrollingBackground3 = layers[3];
        fadingText.scrollingBackground4 = layers[4];
        fadingText.story1 = page1.gameObject;
        fadingText.skipStory = skipPrompt.gameObject;
        pressSpace.fadingTextController = title;
        menu.pressSpaceText = pressSpace.gameObject;

        page1.nextStory = page2.gameObject;
        page2.skipButton = skipPrompt.gameObject;
        page2.star = star;
        skipPrompt.skipStory = true;
        skipPrompt.audioController = audio.gameObject;
        skipPrompt.stories = stories;
        skipPrompt.star = star;
        audio.menuAudio = audio.gameObject.AddComponent<AudioSource>();
        audio.menuAudio.volume = 0.5f;
        audio.gameAudio = audio.gameObject.AddComponent<AudioSource>();
        audio.gameAudio.volume = 0f;
        audio.UI = ui;

        // The list is read from beside the program each time the scene is built; a missing file
        // makes File.ReadAllText throw inside the loading frame.
        game.list = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "words.txt")));
        game.completeSound = ui.AddComponent<AudioSource>();
        game.typingSound = ui.AddComponent<AudioSource>();
        game.wrongSound = ui.AddComponent<AudioSource>();
        game.timeValue = row[2];
        game.scoreScore = row[4];
        game.wpmValue = row[6];
        game.errorValue = row[9];
        fadeUI.upNext = game.nextWordText;
        fadeUI.upSecondNext = game.secondNextWord;
        fadeUI.resetText = reset.gameObject;
        fadeUI.GameOverScreen = gameOver;
        fadeUI.star = star;
        results.wpmScore = row[7];
        results.errorScore = row[10];
        results.finalScoreScore = row[12];
        results.reset = reset.gameObject;
        results.newHighScore = newHighScore;
        reset.restartGame = true;

        // This is done last so everything is built while active. As activeInHierarchy checks
        // parents, the children of UI and GameOver go inactive too, and none of these behaviours
        // gets Start or Update until activated.
        foreach (GameObject hidden in new[] { skipPrompt.gameObject, star, ui, gameOver, newHighScore, reset.gameObject }) {
            hidden.SetActive(false);
        }
    }

    /// <summary>
    /// A terminal's Backspace sends the character of Delete, so only the Delete key counts as Delete and
    /// other control keys are passed on as no character.
    /// </summary>
    private static char Key(ConsoleKeyInfo key)
    {
        if (key.Key == ConsoleKey.Delete) {
            // Input.GetKeyDown(KeyCode.Delete) looks for this character in the frame's keys.
            return (char)KeyCode.Delete;
        }
        // '\0' still makes Input.anyKeyDown true, but inputString drops it and it matches neither
        // Space nor Delete.
        return char.IsControl(key.KeyChar) ? '\0' : key.KeyChar;
    }

    private static GameObject Child(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        // A null parent leaves the object at the top level. Setting parent also adds the object to
        // the parent's children, which activeInHierarchy and GetComponentsInChildren walk.
        child.transform.parent = parent?.transform;
        return child;
    }

    private static GameObject Text(string name, string text, float alpha, GameObject parent)
    {
        TextMesh mesh = Child(name, parent).AddComponent<TextMesh>();
        mesh.text = text;
        mesh.color = new Color(1f, 1f, 1f, alpha);
        return mesh.gameObject;
    }

    private static BlinkingText Prompt(string name, string text, float alpha)
    {
        // Prompts have no parent, so their own active flag and alpha alone decide whether they
        // show.
        GameObject prompt = Text(name, text, alpha, null);
        BlinkingText blinkingText = prompt.AddComponent<BlinkingText>();
        blinkingText.textMesh = prompt.GetComponent<TextMesh>();
        blinkingText.text = text;
        blinkingText.audio = prompt.AddComponent<AudioSource>();
        return blinkingText;
    }

    private static FadeStory Page(int number, GameObject stories)
    {
        GameObject page = Child("Page" + number, stories);
        Text("Page" + number + "Line1", "Page " + number + ", line 1", 0f, page);
        Text("Page" + number + "Line2", "Page " + number + ", line 2", 0f, page);
        return page.AddComponent<FadeStory>();
    }
}
