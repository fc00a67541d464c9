using UnityEngine;

/// <summary>
/// Kill cam: shows its camera turned to the point of a hit, then hides it after showtime seconds.
/// </summary>
public class VisualCamera : MonoBehaviour
{
    [Header("Kill Cam")]
    public GameObject cam;
    public float showtime = 2f;

    public void showcam(Vector3 point)
    {
        cam.SetActive(true);
        cam.transform.rotation = Quaternion.LookRotation(point - cam.transform.position);
        Invoke("hidecam", showtime);
    }

    void hidecam()
    {
        cam.SetActive(false);
    }
}
