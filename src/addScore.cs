/*
 * Animates a TextMesh number from a start value toward a target by a fixed step each physics step,
 * with the prefix and suffix around it.
 */
using UnityEngine;

public class addScore : MonoBehaviour
{
    public string prefix = string.Empty;
    public string suffix = string.Empty;
    private TextMesh mesh;

    private int currentValue;
    private int targetValue;
    private int change;
    // Start is called before the first frame update
    void Start()
    {
        mesh = gameObject.GetComponent<TextMesh>();
    }


    void FixedUpdate() {
        if (currentValue < targetValue) {
            // The last step clamps to the target. Counting 0 to 100 by 25 takes four steps, and 0
            // to 90 by 25 goes 25, 50, 75, then 90.
            if (currentValue + change >= targetValue) {
                currentValue = targetValue;
            } else {
                currentValue += change;
            }
        } else if (currentValue > targetValue) {
            if (currentValue - change <= targetValue) {
                currentValue = targetValue;
            } else {
                currentValue -= change;
            }
        }
        mesh.text = prefix + currentValue  + suffix;
    }
    
    public void ChangeScore(int curVal, int tarVal, int newchange) {
        currentValue = curVal;
        targetValue = tarVal;
        change = newchange;
    }
}
