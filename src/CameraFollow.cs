/*
 * Flies the camera toward a target while turning to face it, and half a second after coming within
 * 4 units hands over from the third-person intro to the first-person view with its UI and aim.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public float speed = 5f;
    public Transform targetpoint;
    public GameObject canvas;
    public GameObject Aim;
    public GameObject player3D;
    public GameObject firstperson;

    private bool Stop;
    private float distance;
    // Use this for initialization
    void Start()
    {
        Stop = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!Stop)
        {
            Quaternion newrotation = Quaternion.LookRotation(targetpoint.position - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, newrotation, Time.deltaTime * 4);

            transform.position = Vector3.MoveTowards(transform.position, targetpoint.position, Time.deltaTime * speed);
            distance = Vector3.Distance(transform.position, targetpoint.position);
            if (distance < 4f)
            {
                // Stop is set first so change is queued once and movement halts.
                Stop = true;
                Invoke("change", 0.5f);
            }
        }
    }

    void change()
    {
        // The walking script is stopped before its player is hidden.
        player3D.GetComponent<ThirdPersonWalking>().Stop = true;
        gameObject.SetActive(false);
        firstperson.SetActive(true);
        canvas.SetActive(true);
        player3D.SetActive(false);
        Aim.SetActive(true);
    }
}
