/*
 * Reveals a story page one child TextMesh at a time, then fades the whole page out and hands over
 * to the page linked through nextStory. The last page instead speeds up the scrolling backgrounds
 * and disables the skip prompt. Its fade-in callback starts the music crossfade and shows the
 * star. Setting disableStory stops the chain when the current page finishes fading out.
 */
using UnityEngine;

public class FadeStory : MonoBehaviour
{
    private TextMesh[] textMeshes;
    public bool fadeInBool = false;
    public bool fadeOutBool = false;
    private Color fadeColor;
    public float fadeDelay = 2f;

    public GameObject nextStory;
    private FadeStory nextStoryFade;

    private int index;

    public bool disableStory;

    public GameObject skipButton;
    public GameObject star;
    // Start is called before the first frame update
    void Start()
    {
        textMeshes = GetComponentsInChildren<TextMesh>();
        if (textMeshes[0] != null) {
            fadeColor = textMeshes[0].color;
        }
        if (nextStory) {
            nextStoryFade = nextStory.GetComponent<FadeStory>();
        }
    }

    void FixedUpdate()
    {
        if (fadeOutBool) {
            fadeColor.a -= 0.01f;
            foreach (TextMesh t in textMeshes) {
                // Only meshes brighter than the falling alpha are changed, so lines not yet
                // revealed stay hidden instead of appearing mid-fade.
                if (t.color.a > fadeColor.a) {
                    t.color = fadeColor;
                }
            }
            if (fadeColor.a <= -0.5f) {
                fadeOutBool = false;
                FadeOutCallback();
            }
        }  else if (fadeInBool) {
            fadeColor.a += 0.01f;
            textMeshes[index].color = fadeColor;
            // With fadeDelay 2, each line climbs 0.01 per step to alpha 2, about 200 steps. The
            // range past 1 acts as a hold before the next line starts.
            if (fadeColor.a >= fadeDelay) {
                index++;
                fadeColor.a = 0f;
                if (index >= textMeshes.Length) {
                    
                    fadeInBool = false;
                    FadeInCallback();
                    // Resetting index lets the page be revealed again from its first line.
                    index = 0;
                }
                
            }
        }
    }

    public void FadeOut() {
        fadeOutBool = true;
        fadeInBool = false;
        fadeColor.a = 1f;
    }

    public void FadeIn() {
        fadeOutBool = false;
        fadeInBool = true;
        fadeColor.a = 0f;
    }

    private void FadeOutCallback() {
        if (nextStory) {
            // A skip sets disableStory on every page, so their fade-outs end here instead of
            // starting the next page.
            if (!disableStory) {
                nextStoryFade.FadeIn();
            }
        } else {
            gif_bg[] backgrounds = GameObject.FindGameObjectWithTag("GameController").GetComponentsInChildren<gif_bg>();
            foreach (gif_bg f in backgrounds) {
                f.scrollVelocity = 0.03f;
            }

            if (skipButton) {
                skipButton.GetComponent<BlinkingText>().Disable();
            }

            
        }
    }

    private void FadeInCallback() {
        FadeOut();
        if (!nextStory) {
            GameObject.FindGameObjectWithTag("AudioController").GetComponent<AudioManager>().FadeAudio();
            if (star) {
                star.SetActive(true);
            }
        }
    }
}
