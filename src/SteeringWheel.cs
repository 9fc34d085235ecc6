using UnityEngine;

/// <summary>
/// On-screen steering wheel, turned by dragging up to maximumAngle degrees either way, and back to
/// the centre once let go. NGUI sends OnPress and OnDrag.
/// </summary>
public class SteeringWheel : MonoBehaviour
{
    public float maximumAngle = 180;
    float angle;

    void OnPress(bool isPressed)
    {
        if (!isPressed)
            Turn(0);
    }

    void OnDrag(Vector2 delta)
    {
        Turn(Mathf.Clamp(angle + delta.x, -maximumAngle, maximumAngle));
    }

    void Turn(float newAngle)
    {
        angle = newAngle;
        transform.localEulerAngles = new Vector3(0, 0, -angle);
    }

    /// <summary>The angle over the maximum, -1 to 1.</summary>
    public float GetInput()
    {
        return angle / maximumAngle;
    }
}
