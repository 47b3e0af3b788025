using UnityEngine;

/// <summary>
/// Steers its warrior from the joystick and from walk orders.
/// </summary>
public class WarriorController : MonoBehaviour
{
    private Warrior warrior;

    private Warrior Unit
    {
        get
        {
            if (warrior == null)
            {
                warrior = GetComponent<Warrior>();
            }
            return warrior;
        }
    }

    /// <summary>
    /// Runs along the stick: dir is the offset from the warrior to run to.
    /// </summary>
    public void RunAtDirByJoystick(Vector3 dir)
    {
        if (Unit != null)
        {
            Unit.RunTo(transform.position + dir, 0.1f);
        }
    }

    /// <summary>
    /// Moves by dir without changing what the warrior is doing (used while a spell is cast).
    /// </summary>
    public void MoveTo(Vector3 dir)
    {
        if (Unit != null)
        {
            Unit.RunTo(transform.position + dir, 0.1f);
        }
    }

    /// <summary>
    /// Turns at once to face along dir on the ground.
    /// </summary>
    public void FaceTo(Vector3 dir)
    {
        Vector3 flat = new Vector3(dir.x, 0f, dir.z);
        if (flat.sqrMagnitude > 0f)
        {
            transform.rotation = Quaternion.LookRotation(flat);
        }
    }

    public void StopRun()
    {
        if (Unit != null)
        {
            Unit.Stop();
        }
    }
}
