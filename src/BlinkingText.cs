/*
 * Drives a blinking TextMesh prompt and, after Space is confirmed, hands control to whichever
 * follow-up object is wired in. In soft mode the alpha dims and brightens on a five-second cycle;
 * otherwise the text toggles on and off every blinkDelay seconds. ConfirmationBlink switches to a
 * fast hard blink and starts a countdown. When the countdown ends, the prompt triggers FadingText,
 * or AudioManager with the story fade-out, or a scene reload, and then disables itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BlinkingText : MonoBehaviour
{
    //Create a public, global reference to your text 
    public TextMesh textMesh;
    public float blinkDelay = 0.5f;
    public float timer;
    public string text = string.Empty;
    private bool blink = false;
    private bool active = true;
    private Color fadeColor;
    public bool softBlink = true;
    public bool skipStory;
    public bool restartGame;
    public AudioSource audio;

    private bool confirmation;
    public float confirmationDelay = 1f;
    private float confirmationTimer;

    private FadingText fadingText;
    public GameObject fadingTextController;

    private AudioManager audioManager;
    public GameObject audioController;

    public GameObject star;

    public GameObject stories;
    // Use this for initialization
    void Start()
    {
        fadeColor = textMesh.color;
        if (fadingTextController) {
            fadingText = fadingTextController.GetComponent<FadingText>();
        }
        if (audioController) {
            audioManager = audioController.GetComponent<AudioManager>();
        }
    }

    void Update() {
        if (skipStory || restartGame) {
            // Only prompts flagged to skip the story or restart react to Space here. The
            // confirmation flag blocks repeat presses while the countdown runs.
            if (active && !confirmation && (Input.GetKeyDown(KeyCode.Space))) {
                ConfirmationBlink();
            }
        }
    }

    private void FixedUpdate() {
        if (active) {
            if (softBlink) {
                timer = timer + Time.deltaTime;

                //Blink the text based on a hardcoded cycle time for the blink
                if (timer > 0.5f && timer < 2.5f) {
                    // At a 0.02 s fixed step, the 0.5–2.5 s window spans about 100 steps, so alpha
                    // falls by about 1. The 3–5 s window restores it.
                    fadeColor = textMesh.color;
                    fadeColor.a -= 0.01f;
                    textMesh.color = fadeColor;

                } else if (timer > 3 && timer < 5) {
                    fadeColor = textMesh.color;
                    fadeColor.a += 0.01f;
                    textMesh.color = fadeColor;
                } else if (timer > 5) {
                    timer = 0;
                }

            } else {
                timer = timer + Time.deltaTime;

                // Each blinkDelay tick swaps between the stored text and an empty string; blink
                // records which one is due next.
                if (timer >= blinkDelay) {
                    if (blink) {
                        textMesh.text = text;
                    } else {
                        textMesh.text = string.Empty;
                    }
                    blink = !blink;
                    timer = 0;
                }
            }


            
            if (confirmation) {
                confirmationTimer += Time.deltaTime;

                 // Requiring !blink means the countdown only completes on a step where the text is
                 // showing, because blink is false right after the text is restored.
                 if (confirmationTimer > confirmationDelay && !blink) {
                    if (fadingTextController) {
                        fadingText.FadeOut();
                    } else if (audioController) {
                        audioManager.FadeAudio();
                        // Clearing text makes the Disable call below leave the prompt empty
                        // instead of restoring its label.
                        text = string.Empty;
                        FadeStory[] storyList = stories.GetComponentsInChildren<FadeStory>();
                        foreach (FadeStory f in storyList) {
                            f.disableStory = true;
                            f.FadeOut();
                        }

                        star.SetActive(true);
                        

                    } else {
                        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                    }

                    // Disable clears active, so neither Update nor FixedUpdate acts again until
                    // Enable is called.
                    Disable();
                }
            }
        }
    }

    public void ConfirmationBlink() {
        blinkDelay = 0.1f;
        softBlink = false;
        fadeColor.a = 1f;
        textMesh.color = fadeColor;
        audio.Play();
        confirmation = true;
    }

    public void Disable() {
        textMesh.text = text;
        fadeColor.a = 0f;
        textMesh.color = fadeColor;
        active = false;
    }

    public void Enable() {
        active = true;
    }
}
