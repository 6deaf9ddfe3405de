using UnityEngine;

/// <summary>
/// The intro camera: it turns while its flight runs.
/// </summary>
public class CameraPilot : MonoBehaviour
{
    public float flightSpeed;

    bool flying;

    public void StartFlight()
    {
        flying = true;
    }

    public void StopFlight()
    {
        flying = false;
    }

    void Update()
    {
        if (flying)
        {
            transform.Rotate(new Vector3(0, 1, 0), flightSpeed * Time.deltaTime);
        }
    }
}
