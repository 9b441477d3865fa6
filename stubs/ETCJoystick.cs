// Stand-in for the on-screen joystick (ETCJoystick from the Easy Touch controls). The host presses
// it at an axis and releases it: pressed, it raises onMoveStart once, then onMove and onMoveSpeed
// every frame; released, onMoveEnd.
using UnityEngine;
using UnityEngine.Events;

public class ETCJoystick : MonoBehaviour
{
    public UnityEvent<Vector2> onMove = new UnityEvent<Vector2>();
    public UnityEvent<Vector2> onMoveSpeed = new UnityEvent<Vector2>();
    public UnityEvent onMoveStart = new UnityEvent();
    public UnityEvent onMoveEnd = new UnityEvent();
    bool pressed;
    Vector2 axis;

    public void Press(Vector2 at)
    {
        axis = at;
        if (pressed) return;
        pressed = true;
        onMoveStart.Invoke();
    }

    public void Release()
    {
        if (!pressed) return;
        pressed = false;
        onMoveEnd.Invoke();
    }

    void Update()
    {
        if (!pressed) return;
        onMove.Invoke(axis);
        onMoveSpeed.Invoke(axis);
    }
}
