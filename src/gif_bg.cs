/*
 * Cycles the renderer through animationFrames every animationSpeed seconds. After StartScroll, it
 * moves the object down toward a final y at a speed that ramps from revUpVelocity up to
 * scrollVelocity.
 */
using UnityEngine;

public class gif_bg : MonoBehaviour
{
    public Material[] animationFrames;
    public MeshRenderer meshRenderer;
    private float timer;
    public float animationSpeed = 0.5f;
    private int index;

    public float scrollVelocity = 0.02f;
    private bool scroll;
    private Vector3 scrollPos;
    public float revUpVelocity = 0.01f;
    private float finalYPosition;

    public bool scrollBG = true;

    private void FixedUpdate() {
        timer = timer + Time.deltaTime;

        if (timer >= animationSpeed) {

            meshRenderer.material = animationFrames[index];
            // Mathf.Repeat wraps the index back to 0 after the last frame.
            index = (int)Mathf.Repeat(index + 1, animationFrames.Length);
            timer = 0;
        }
    }

    private void Update() {
        if (scroll) {
            if (this.transform.position.y >= finalYPosition) {
                scrollPos = this.transform.position;
                scrollPos.y -= revUpVelocity;
                if (revUpVelocity < scrollVelocity) {
                     // At 0.000005 per frame, ramping from 0.01 to the default 0.02 takes 2000
                     // frames.
                     revUpVelocity += 0.000005f;
                }
                else {
                    revUpVelocity = scrollVelocity;
                }
                this.transform.position = scrollPos;
            }
        }

        if (scroll) {
            // With scrollBG set, reaching the final y sends the object back to y 23 so the layer
            // loops.
            if ((this.transform.position.y <= finalYPosition) && scrollBG) {
                scrollPos.y = 23f;
                this.transform.position = scrollPos;
            }
        }
    }

    public void StartScroll(float finalY) {
        finalYPosition = finalY;
        scroll = true;
    }
}
