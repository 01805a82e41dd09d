using UnityEngine;

public class MenuController : MonoBehaviour
{
    private bool spacePressed;
    public GameObject pressSpaceText;

    private BlinkingText bt;
    // Start is called before the first frame update
    void Start()
    {
        bt = pressSpaceText.GetComponent<BlinkingText>();
    }

    // Update is called once per frame
    void Update()
    {
        // Delete wipes all saved data, both the best score and the story-seen flag.
        if (Input.GetKeyDown(KeyCode.Delete)) {
            PlayerPrefs.DeleteAll();
        }

        if (Input.GetKeyDown(KeyCode.Space) && !spacePressed) {
            bt.ConfirmationBlink();
            spacePressed = true;
            // Disabling the object itself stops any further space presses from being read.
            this.gameObject.SetActive(false);
        }
    }

}
