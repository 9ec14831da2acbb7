// Stand-in for FingerGestures, a third-party Unity asset that no registry serves: a small working
// replacement that turns the engine's touches into the four events the game listens to.
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
    public delegate void DragMoveHandler(Vector2 fingerPos, Vector2 delta);
    public delegate void PinchMoveHandler(Vector2 fingerPos1, Vector2 fingerPos2, float delta);
    public delegate void FingerTapHandler(int fingerIndex, Vector2 fingerPos);

    public static event DragMoveHandler OnDragMove;
    public static event PinchMoveHandler OnPinchMove;
    public static event DragMoveHandler OnTwoFingerDragMove;
    public static event FingerTapHandler OnFingerDoubleTap;

    public float doubleTapTime = 0.3f, doubleTapDistance = 40f;
    Vector2[] last = new Vector2[0];
    float lastTapTime = -1f, downTime;
    Vector2 lastTapPos, downPos;

    void Update()
    {
        Touch[] touches = Input.touches;
        if (touches.Length == 1 && touches[0].phase == TouchPhase.Began) { downTime = Time.time; downPos = touches[0].position; }
        if (touches.Length == 1 && touches[0].phase == TouchPhase.Ended && last.Length == 1
            && Time.time - downTime <= doubleTapTime && Vector2.Distance(touches[0].position, downPos) <= doubleTapDistance)
            Tap(touches[0].position);
        if (touches.Length == last.Length && touches.Length == 1)
        {
            Vector2 delta = touches[0].position - last[0];
            if (delta.magnitude > 0 && OnDragMove != null) OnDragMove(touches[0].position, delta);
        }
        else if (touches.Length == last.Length && touches.Length == 2)
        {
            Vector2 d0 = touches[0].position - last[0], d1 = touches[1].position - last[1];
            float pinch = Vector2.Distance(touches[0].position, touches[1].position) - Vector2.Distance(last[0], last[1]);
            if (System.Math.Abs(pinch) > 0.01f)
            {
                if (OnPinchMove != null) OnPinchMove(touches[0].position, touches[1].position, pinch);
            }
            else if (d0.magnitude > 0 && OnTwoFingerDragMove != null)
                OnTwoFingerDragMove((touches[0].position + touches[1].position) / 2, (d0 + d1) / 2);
        }
        last = new Vector2[touches.Length];
        for (int i = 0; i < touches.Length; i++) last[i] = touches[i].position;
    }

    void Tap(Vector2 pos)
    {
        if (lastTapTime >= 0 && Time.time - lastTapTime <= doubleTapTime && Vector2.Distance(pos, lastTapPos) <= doubleTapDistance)
        {
            lastTapTime = -1f;
            if (OnFingerDoubleTap != null) OnFingerDoubleTap(0, pos);
            return;
        }
        lastTapTime = Time.time;
        lastTapPos = pos;
    }
}
