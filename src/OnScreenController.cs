using UnityEngine;

/// <summary>
/// The on-screen pad. Each TouchButton sends its press or release method every frame.
/// </summary>
public class OnScreenController : MonoBehaviour
{
    public float xAxis;
    public float yAxis;
    public bool buttonADown;
    public bool buttonB;
    public bool buttonBDown;

    private bool left, right, up, down, buttonA;

    public void LeftPressed() { left = true; UpdateAxes(); }
    public void LeftReleased() { left = false; UpdateAxes(); }
    public void RightPressed() { right = true; UpdateAxes(); }
    public void RightReleased() { right = false; UpdateAxes(); }
    public void UpPressed() { up = true; UpdateAxes(); }
    public void UpReleased() { up = false; UpdateAxes(); }
    public void DownPressed() { down = true; UpdateAxes(); }
    public void DownReleased() { down = false; UpdateAxes(); }

    // A "Down" flag holds on the first frame of a press only.
    public void APressed() { buttonADown = !buttonA; buttonA = true; }
    public void AReleased() { buttonADown = buttonA = false; }
    public void BPressed() { buttonBDown = !buttonB; buttonB = true; }
    public void BReleased() { buttonBDown = buttonB = false; }

    void UpdateAxes()
    {
        xAxis = (right ? 1 : 0) - (left ? 1 : 0);
        yAxis = (up ? 1 : 0) - (down ? 1 : 0);
    }
}
