/*
 * Crossfades from menu music to game music and reveals the in-game UI. After FadeAudio, menuAudio
 * drops 0.002 per physics step. Below 0.07 the callback plays gameAudio, activates UI and starts
 * its FadeInUI fade. gameAudio then rises until it passes 0.30.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioManager : MonoBehaviour
{
    private bool fadeAudio = false;
    private bool fadeinGameAudio = false;

    public AudioSource menuAudio;
    public AudioSource gameAudio;

    public GameObject UI;
    private FadeInUI fadeUI;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void FixedUpdate() {
        if (fadeAudio) {
            if (menuAudio.volume > 0) {
                menuAudio.volume -= 0.002f;
            }
            // The !fadeinGameAudio check limits the callback to one call per fade. Without it,
            // gameAudio.Play would restart on every step while the menu volume stays low.
            if (menuAudio.volume < 0.07f && !fadeinGameAudio) {
                FadeAudioCallback();

            }
            if (fadeinGameAudio) {
                if (gameAudio.volume < 0.30) {
                    gameAudio.volume += 0.002f;
                } else {
                    // Once the rise passes 0.30, the volume snaps to 0.2 and both flags clear,
                    // which ends the fade.
                    gameAudio.volume = 0.2f;
                    fadeAudio = false;
                    fadeinGameAudio = false;
                }
            }
        }
    }

    public void FadeAudio() {
        fadeAudio = true;
    }

    public void FadeAudioCallback() {
        gameAudio.Play();
        fadeinGameAudio = true;
        if (UI) {
            UI.SetActive(true);
            fadeUI = UI.GetComponent<FadeInUI>();
            fadeUI.FadeIn();
        }
    }
}
