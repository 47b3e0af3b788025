/*
 * Spins its object every frame at per-axis speeds in degrees per second.
 */
using UnityEngine;

[System.Serializable]
public partial class SM_rotateThis : MonoBehaviour
{
    public float rotationSpeedX;
    public float rotationSpeedY;
    public float rotationSpeedZ;
    private Vector3 rotationVector;

    public SM_rotateThis()
    {
        rotationSpeedX = 90;
        rotationVector = new Vector3(rotationSpeedX, rotationSpeedY, rotationSpeedZ);
    }

    /// <summary>
    /// Scaling by Time.deltaTime keeps the speed per second regardless of frame rate.
    /// </summary>
    public void Update() => transform.Rotate(new Vector3(rotationSpeedX, rotationSpeedY, rotationSpeedZ) * Time.deltaTime);
}
