/*
 * Fades out the title text after the menu prompt is confirmed, starts every background scrolling,
 * then begins the story. FadeOut reads the "skip" preference; when it is 1, the fade-out callback
 * shows the skip prompt before the first story page fades in. The preference is set to 1 when this
 * component is disabled, so the skip prompt appears only after a run in which that happened.
 */
using UnityEngine;

public class FadingText : MonoBehaviour
{
    private TextMesh[] textMeshes;
    private bool fadeInBool = false;
    private bool fadeOutBool = false;
    private Color fadeColor;
    

    public GameObject background;
    public GameObject scrollingBackground1;
    public GameObject scrollingBackground2;
    public GameObject scrollingBackground3;
    public GameObject scrollingBackground4;

    private gif_bg backgroundScript;
    private gif_bg scrollingBackgroundScript1;
    private gif_bg scrollingBackgroundScript2;
    private gif_bg scrollingBackgroundScript3;
    private gif_bg scrollingBackgroundScript4;

    public GameObject story1;
    private FadeStory fadeStory1;

    private int storySeen;
    public GameObject skipStory;

    // Start is called before the first frame update
    void Start()
    {
        textMeshes = GetComponentsInChildren<TextMesh>();
        if (textMeshes[0] != null) {
            fadeColor = textMeshes[0].color;
        }
        backgroundScript = background.GetComponent<gif_bg>();
        scrollingBackgroundScript1 = scrollingBackground1.GetComponent<gif_bg>();
        scrollingBackgroundScript2 = scrollingBackground2.GetComponent<gif_bg>();
        scrollingBackgroundScript3 = scrollingBackground3.GetComponent<gif_bg>();
        scrollingBackgroundScript4 = scrollingBackground4.GetComponent<gif_bg>();
        fadeStory1 = story1.GetComponent<FadeStory>();
    }

    void FixedUpdate()
    {
        if (fadeOutBool) {
            fadeColor.a -= 0.01f;
            foreach (TextMesh t in textMeshes) {
                t.color = fadeColor;
            }
            if (fadeColor.a <= -0.5f) {
                fadeOutBool = false;
                FadeOutCallback();
            }
        }  else if (fadeInBool) {
            fadeColor.a += 0.01f;
            foreach (TextMesh t in textMeshes) {
                t.color = fadeColor;
            }
            if (fadeColor.a >= 1.5f) {
                fadeInBool = false;
                FadeInCallback();
            }
        }
    }

    public void FadeOut() {
            fadeOutBool = true;
            fadeInBool = false;
            fadeColor.a = 1f;
            // The main background is sent to a lower final y (-17) than the four scrolling layers
            // (-12.5). gif_bg moves each one down toward its given y.
            backgroundScript.StartScroll(-17f);
            scrollingBackgroundScript1.StartScroll(-12.5f);
            scrollingBackgroundScript2.StartScroll(-12.5f);
            scrollingBackgroundScript3.StartScroll(-12.5f);
            scrollingBackgroundScript4.StartScroll(-12.5f);
            // The default of 0 applies when the key was never set, as on a first run or after the
            // menu's Delete key clears all preferences.
            storySeen = PlayerPrefs.GetInt("skip", 0);
    }

    public void FadeIn() {
            fadeOutBool = false;
            fadeInBool = true;
            fadeColor.a = 0f;
    }

    private void FadeOutCallback() {
        if (storySeen == 1) {
            skipStory.SetActive(true);
            skipStory.GetComponent<BlinkingText>().Enable();
            // Starting the prompt's timer at 3 puts its soft blink in the 3–5 s rising phase, so
            // it starts by brightening instead of waiting 0.5 s to dim.
            skipStory.GetComponent<BlinkingText>().timer = 3f;
        }
        fadeStory1.FadeIn();

    }

    private void FadeInCallback() {
    }

    private void OnDisable() {
        PlayerPrefs.SetInt("skip", 1);
    }
}
