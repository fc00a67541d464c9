/*
 * Sweeps a ray around the vertical axis and alerts each living Deer-tagged animal it hits within
 * range.
 */
using UnityEngine;

public class Detector : MonoBehaviour {
    
    public float range;

    void Update()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit, range))
        {
            if (hit.transform.tag == "Deer")
            {
                print("Deer Detected in Range");
                if (!hit.transform.GetComponent<Animals>().isdead)
                {
                    hit.transform.GetComponent<Animals>().alertOn();
                }
            }
        }
        Debug.DrawRay(transform.position, transform.forward * 100, Color.red);
        // At 500 degrees per second a full sweep takes 0.72 seconds.
        transform.Rotate(0, Time.deltaTime * 500, 0);
    }
}
