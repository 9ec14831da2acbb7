using UnityEngine;

/// <summary>
/// The intro: the camera travels from where RestartGame put it to "PositionCamera", then the game
/// may start.
/// </summary>
public class StartCameraAnim : MonoBehaviour
{
    public float duration = 1.5f;
    private bool running = false;
    private float elapsed;
    private Vector3 fromPosition;
    private Quaternion fromRotation;

    public void Reset() {
        running = true;
        elapsed = -1f;
    }

    void Update() {
        if (!running) {
            return;
        }
        // The start is read on the first frame, after RestartGame has placed the camera.
        if (elapsed < 0f) {
            elapsed = 0f;
            fromPosition = transform.position;
            fromRotation = transform.rotation;
        }
        elapsed += Time.deltaTime;
        Transform to = GameObject.Find("PositionCamera").transform;
        float t = Mathf.Clamp01(elapsed / duration);
        transform.position = Vector3.Lerp(fromPosition, to.position, t);
        transform.rotation = Quaternion.Slerp(fromRotation, to.rotation, t);
        if (t >= 1f) {
            running = false;
            GetComponent<MainScript>().StartAnimationDone = true;
        }
    }
}
