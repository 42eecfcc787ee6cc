using UnityEngine;

public class test : MonoBehaviour {

    // Update is called once per frame
    void Update () {
        // Turns one degree about local Z each frame, so the speed follows the frame rate.
        transform.Rotate(0, 0, 1f, Space.Self);

    }
}
