/*
 * Moves the star up until y reaches 3, then circles that point at radius 0.5. When depart is set,
 * it orbits faster while Radius grows by 0.02 per frame. Once Radius reaches 2.95, it climbs 0.5
 * per frame until y reaches 20.
 */
using UnityEngine;

public class StarScript : MonoBehaviour
{
    private Vector3 movePos;
    private bool arrived;
    public bool depart;

    private Vector3 center;
    private float angle;
    private float rotateSpeed = 10f;
    public float Radius = 1f;

    void Start()
    {
        movePos = this.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (!arrived) {
            if (this.transform.position.y < 3) {
                movePos.y += 0.06f;
                this.transform.position = movePos;
            } else {
                arrived = true;
                center = this.transform.position;
            }
        } else {
            if (depart) {
                // movePos is resynced to the orbit position so the straight climb starts where the
                // spiral ended.
                movePos = this.transform.position;
                if (this.transform.position.y < 20) {
                    if (Radius < 2.95f) {
                    angle += rotateSpeed * Time.deltaTime;
                    Vector3 offset = new Vector3(Mathf.Sin(angle) * Radius, Mathf.Cos(angle) * Radius, 0);
                    this.transform.position = center + offset;
                    Radius += 0.02f;
                    } else {
                        movePos.y += 0.5f;
                        this.transform.position = movePos;
                    }
                }
            } else {
                angle += 1 * Time.deltaTime;
                Vector3 offset = new Vector3(Mathf.Sin(angle) * 0.5f, Mathf.Cos(angle) * 0.5f, 0);
                this.transform.position = center + offset;
            }
        }
        

    }

}
