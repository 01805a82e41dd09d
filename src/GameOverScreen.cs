/*
 * Reveals the results screen one child TextMesh at a time and starts count-up animations on the
 * score fields at fixed points in that sequence. FadeIn stores the run's numbers. On a new best,
 * it also shows the banner and saves the score to the "highscore" preference. After the last mesh
 * appears, the reset prompt is enabled with its blink phase set.
 */
using UnityEngine;

public class GameOverScreen : MonoBehaviour
{
    public GameObject errorScore;
    public GameObject wpmScore;
    public GameObject finalScoreScore;
    public GameObject reset;
    public GameObject newHighScore;

    private Color fadeColor;
    private TextMesh[] textMeshes;
    private float alpha = 0f;
    private bool fadeInBool = false;
    private int highScore;

    private int fadeIndex = 0;

    private int errors;
    private int wpm;
    private int finalscore;
    private int highscore;
    private int score;
    // Start is called before the first frame update
    void Start()
    {
        textMeshes = GetComponentsInChildren<TextMesh>();
        fadeColor = textMeshes[0].color;

    }

    void FixedUpdate()
    {
        if (fadeInBool) {
            alpha += 0.05f;
            fadeColor.a = alpha;
            textMeshes[fadeIndex].color = fadeColor;
            // Each mesh rises 0.05 per step to 1.5, about 30 steps, before the next one begins.
            if (alpha >= 1.5f) {
                fadeIndex++;
                alpha = 0;
                // The indices 7, 10 and 12 follow the child order GetComponentsInChildren returns.
                // The WPM bonus counts to wpm*100 by 25, the error penalty to errors*50 by 15, and
                // the total from score to finalscore by 25.
                if (fadeIndex == 7) {
                    wpmScore.GetComponent<addScore>().ChangeScore(0, wpm * 100, 25);
                }
                if (fadeIndex == 10) {
                    errorScore.GetComponent<addScore>().ChangeScore(0, errors * 50, 15);
                }
                if (fadeIndex == 12) {
                    finalScoreScore.GetComponent<addScore>().ChangeScore(score, finalscore, 25);
                }

                if (fadeIndex >= textMeshes.Length) {
                    reset.SetActive(true);
                    reset.GetComponent<BlinkingText>().Enable();
                    reset.GetComponent<BlinkingText>().timer = 3f;
                    fadeInBool = false;
                } else {
                    fadeColor = textMeshes[fadeIndex].color;
                }
            }
        }
    }

    public void FadeIn(int ierrors, int iwpm, int ifinalscore, int ihighscore, int iscore) {
            fadeInBool = true;
            errors = ierrors;
            wpm = iwpm;
            finalscore = ifinalscore;
            highscore = ihighscore;
            score = iscore;

            if (finalscore > highscore) {
                newHighScore.SetActive(true);
                highScore = finalscore;
                PlayerPrefs.SetInt("highscore", highScore);
            }
    }
}
