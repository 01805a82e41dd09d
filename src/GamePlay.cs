/*
 * Runs the typing round. The player types the current word letter by letter while two upcoming
 * words are previewed, drawn at random without repeats from a line-separated word list. Update
 * checks each key press against the next letter and recolours the typed part with rich-text tags.
 * It also updates the combo, score and error count, while FixedUpdate refreshes the counters and
 * advances the timer. After wordsToType words it computes words per minute and a final score and
 * passes them to FadeInUI.FadeOut on the same object.
 */
using System.Collections.Generic;
using UnityEngine;

public class GamePlay : MonoBehaviour
{
    public GameObject wordText;
    private TextMesh wordTextMesh;
    public GameObject comboText;
    private TextMesh comboTextMesh;
    public GameObject scoreText;
    private TextMesh scoreTextMesh;
    public GameObject highScoreText;
    private TextMesh highScoreTextMesh;
    public GameObject nextWordText;
    private TextMesh nextWordMesh;
    public GameObject secondNextWord;
    private TextMesh secondNextWordMesh;
    private int wordindex;
    private string currentWord;
    private int combo;
    private int score;
    private int highscore;

    public AudioSource completeSound;
    public AudioSource typingSound;
    public AudioSource wrongSound;

    public GameObject wordValueText;
    private TextMesh wordValueTextMesh;

    public GameObject timeValue;
    public GameObject errorValue;
    public GameObject wpmValue;
    public GameObject scoreScore;
    private float timer;
    private int errors;

    public TextAsset list;
    private List<string> wordList = new List<string>();

    private int wordsToType = 100;
    private string wordProgress = string.Empty;

    public GameObject lighting;
    private Light lights;
    private bool gameOver = false;
    // Start is called before the first frame update
    void Start()
    {
        wordTextMesh = wordText.GetComponent<TextMesh>();
        comboTextMesh = comboText.GetComponent<TextMesh>();
        scoreTextMesh = scoreText.GetComponent<TextMesh>();
        highScoreTextMesh = highScoreText.GetComponent<TextMesh>();
        nextWordMesh = nextWordText.GetComponent<TextMesh>();
        secondNextWordMesh = secondNextWord.GetComponent<TextMesh>();
        wordValueTextMesh = wordValueText.GetComponent<TextMesh>();
        lights = lighting.GetComponent<Light>();
        FillList(list);
        GenerateWords();

        // This is the stored best from earlier runs, or 0 when none exists; GameOverScreen writes
        // it when it is beaten.
        highscore = PlayerPrefs.GetInt("highscore", 0);
        highScoreTextMesh.text = highscore.ToString();
    }

    // Update is called once per frame
    void Update()
    {
       // inputString is empty for keys that produce no character, such as Shift or the arrows, so
       // those presses are ignored instead of counted as errors.
       if (!gameOver && Input.anyKeyDown && Input.inputString != string.Empty) {

            // Only the first character typed this frame is compared, and both sides are
            // lowercased, so case never counts as a mistake.
            if (Input.inputString.ToLower()[0] == currentWord.ToLower()[wordindex]) {

                wordTextMesh.text = ColorLetterCorrect(currentWord, wordindex);
                wordindex++;
                // A word is finished once all its letters are typed.
                if (wordindex >= currentWord.Length) {
                    combo++;
                    // Here wordindex equals the word's length. Example: finishing a 5-letter word
                    // on a combo of 3 adds 5*5*3 = 75.
                    score += (5 * wordindex) * combo;
                    wordindex = 0;
                    NextWord();
                    completeSound.Play();
                    wordProgress = string.Empty;
                    DimLights();
                    wordsToType--;

                    if (wordsToType <= 0) {
                        gameOver = true;
                        timer = Mathf.FloorToInt(timer);
                        scoreScore.GetComponent<TextMesh>().text = score.ToString();
                        timeValue.GetComponent<TextMesh>().text = timer.ToString();
                        // The 100 matches the starting wordsToType. Example: 120 s gives
                        // 100/(120/60) = 50 wpm, and finalscore then adds 5000 and subtracts 50
                        // per error.
                        int wpm = Mathf.FloorToInt((float)(100d / (timer * (1d / 60))));
                        wpmValue.GetComponent<TextMesh>().text = wpm.ToString();
                        errorValue.GetComponent<TextMesh>().text = errors.ToString();
                        int finalscore = score + (wpm * 100) - (errors * 50);
                        this.gameObject.GetComponent<FadeInUI>().FadeOut(errors, wpm, finalscore, highscore, score);

                    } 
                } else {
                    typingSound.Play();
                }
            } else {
                wordTextMesh.text = ColorLetterInCorrect(currentWord, wordindex);
                // A wrong key resets the combo, and wordindex stays put, so the same letter must
                // be typed again.
                combo = 0;
                errors++;

                wrongSound.Play();
           }
        }

    }

    private void FixedUpdate() {
        scoreTextMesh.text = score.ToString();
        comboTextMesh.text = combo.ToString() + "x";
        wordValueTextMesh.text = wordsToType.ToString();

        if (!gameOver) {
            timer += Time.deltaTime;
        }
    }

    private void NextWord() {
        wordTextMesh.text = nextWordMesh.text;
        currentWord = wordTextMesh.text;
        nextWordMesh.text = secondNextWordMesh.text;
        // Drawing stops once fewer than four words remain, so the three starting words plus 97
        // draws make exactly 100. Removing each drawn word keeps it from repeating.
        if (wordsToType >= 4)  {
            int index = Random.Range(0, wordList.Count);
            secondNextWordMesh.text = wordList[index];
            wordList.RemoveAt(index);
        } else {
            secondNextWordMesh.text = string.Empty;
        }
    }

    private void GenerateWords() {
        int index = Random.Range(0, wordList.Count);
        wordTextMesh.text = wordList[index];
        wordList.RemoveAt(index);
        currentWord = wordTextMesh.text;
        index = Random.Range(0, wordList.Count);
        nextWordMesh.text = wordList[index];
        wordList.RemoveAt(index);
        index = Random.Range(0, wordList.Count);
        secondNextWordMesh.text = wordList[index];
        wordList.RemoveAt(index);
    }


    private void FillList(TextAsset textAsset) {
        string fullText = textAsset.text;
        // Splitting on both line-break characters and dropping empty entries reads CRLF and LF
        // lists alike, with or without a trailing newline.
        string[] array = fullText.Split(new[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        foreach (string text in array) {
            wordList.Add(text);
        }
    }

    private string ColorLetterCorrect(string word, int letterindex) {
        string[] letters = new string[word.Length];
        for (int i = 0; i < word.Length; i++) {
            letters[i] = word[i].ToString();
        }
         // Example: for "cat" with "c" already typed, typing "a" returns the purple-tagged "c" and
         // "a" from wordProgress, followed by a plain "t".
         letters[letterindex] = "<color=purple>" + letters[letterindex] + "</color>";
         wordProgress += letters[letterindex];
         string returnedWord = wordProgress;
        for (int i = 0; i < word.Length; i++) {
            if (i > letterindex) {
                returnedWord += letters[i];
            }
        }

        return returnedWord;

    }

    private string ColorLetterInCorrect(string word, int letterindex) {
        string[] letters = new string[word.Length];
        for (int i = 0; i < word.Length; i++) {
            letters[i] = word[i].ToString();
        }
         // Unlike the correct case, the red letter is not added to wordProgress, and the loop
         // starts at letterindex. The result is the typed prefix, the missed letter in red, and
         // the rest plain.
         letters[letterindex] = "<color=red>" + letters[letterindex] + "</color>";
         string returnedWord = wordProgress;
        for (int i = 0; i < word.Length; i++) {
            if (i >= letterindex) {
                returnedWord += letters[i];
            }
        }

        return returnedWord;
    }

    public void DimLights() {
        // Each completed word lowers the light by 0.01, so 100 words dim it by 1 in total.
        lights.intensity -= 0.01f;
    }

    
}
