/*
 * Fades the in-game UI text in and out and chains into the game-over screen. FadeIn raises a
 * shared alpha on the child TextMeshes, and the two preview-word meshes are updated only below
 * lower alpha levels. FadeOut stores the run's statistics, sends the star away and lowers the
 * alpha. Once the alpha passes -0.5, it activates GameOverScreen and passes the stored values to
 * its FadeIn.
 */
using UnityEngine;

public class FadeInUI : MonoBehaviour
{
    private TextMesh[] textMeshes;
    private bool fadeInBool = false;
    private bool fadeOutBool = false;
    private Color fadeColor;

    public GameObject upNext;
    public GameObject upSecondNext;
    private TextMesh upNextMesh;
    private TextMesh upSecondNextMesh;

    public GameObject resetText;
    private BlinkingText resetBT;
    public GameObject GameOverScreen;
    public GameObject star;
    // Start is called before the first frame update
    void Start()
    {
        textMeshes = GetComponentsInChildren<TextMesh>();
        if (textMeshes[0] != null) {
            fadeColor = textMeshes[0].color;
        }
        if (upNext) {
            upNextMesh = upNext.GetComponent<TextMesh>();
        }
        if (upSecondNext) {
            upSecondNextMesh = upSecondNext.GetComponent<TextMesh>();
        }
        if (resetText) {
            resetBT = resetText.GetComponent<BlinkingText>();
        }
    }

    void FixedUpdate()
    {
        if (fadeInBool) {
            fadeColor.a += 0.01f;
            foreach (TextMesh t in textMeshes) {
                t.color = fadeColor;
            }
            // The preview meshes take the new colour only while their own alpha is under 0.7 and
            // 0.5 respectively, so they are kept dimmer than the current word.
            if (upNextMesh.color.a < 0.7f) {
                upNextMesh.color = fadeColor;
            }
            if (upSecondNextMesh.color.a < 0.5f) {
                upSecondNextMesh.color = fadeColor;
            }

            // Running on to 2 rather than 1 keeps the flag set for about 100 more steps after the
            // text looks fully opaque.
            if (fadeColor.a >= 2) {
                fadeInBool = false;
            }
        }  else if (fadeOutBool) {
            fadeColor.a -= 0.01f;
            foreach (TextMesh t in textMeshes) {
                t.color = fadeColor;
            }
            // On the way out, each preview mesh joins only once the shared alpha falls below its
            // dimmer level, so it is never brightened first.
            if (fadeColor.a < 0.7f) {
                upNextMesh.color = fadeColor;
            }
            if (fadeColor.a < 0.5f) {
                upSecondNextMesh.color = fadeColor;
            }
            // Overshooting to -0.5 adds about 50 steps after the text is invisible before the
            // game-over screen appears.
            if (fadeColor.a <= -0.5f) {
                fadeOutBool = false;
                FadeOutCallback();
            }
        }
    }

    public void FadeIn() {
            fadeInBool = true;
            fadeOutBool = false;
            fadeColor.a = 0f;

    }

    public void FadeOut(int ierrors, int iwpm, int ifinalscore, int ihighscore, int iscore) {
            fadeInBool = false;
            fadeOutBool = true;
            fadeColor.a = 1f;
            errors = ierrors;
            wpm = iwpm;
            finalscore = ifinalscore;
            highscore = ihighscore;
            score = iscore;
            // Setting depart makes StarScript spiral outward and fly off while the UI fades.
            star.GetComponent<StarScript>().depart = true;
    }

    private void FadeOutCallback() {
        GameOverScreen.SetActive(true);
        GameOverScreen.GetComponent<GameOverScreen>().FadeIn(errors, wpm, finalscore, highscore, score);
        
    }

    private int errors;
    private int wpm;
    private int finalscore;
    private int highscore;
    private int score;
}
