/*
 * Moves an animal between random waypoints, switching every few seconds between standing idle and
 * walking, and running while alerted. Update does the movement, a repeating switchstate picks the
 * calm state, alertOn and alertOff handle the alert, and death stops all of it, scores the kill
 * and hides the object.
 */
using UnityEngine;

public class Animals : MonoBehaviour
{
    public bool isAlert;
    [Header("Points")]
    public Transform[] points;

    private int index;
    private float speed;
    private float distance;

    [Header("Idle")]
    public AnimationClip idleanim;
    private bool isidle;

    [Header("Movement")]
    public AnimationClip Walkanim;
    public AnimationClip runanim;
    public float walkspeed = 5f;
    public float runspeed = 2f;

    [Header("Death")]
    public AnimationClip deathanim;

    public int countindex;
    public bool isdead;

    private Animation _animation;
    // Use this for initialization
    void Start()
    {
        _animation = GetComponent<Animation>();
        // The int overload of Random.Range gives a whole interval from 4 to 7 seconds, chosen once
        // for this animal's lifetime.
        InvokeRepeating("switchstate", 0f, Random.Range(4, 8));
    }

    // Update is called once per frame
    void Update()
    {
        // Both branches move the same way; alert differs only by the run speed and animation that
        // alertOn sets.
        if (!isdead && !isidle && !isAlert)
        {
            Quaternion newrotation = Quaternion.LookRotation(points[index].position - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, newrotation, Time.deltaTime * 4f);

            transform.position = Vector3.MoveTowards(transform.position, points[index].position, Time.deltaTime * speed);

            distance = Vector3.Distance(transform.position, points[index].position);

            // Within 1 unit a new random waypoint is chosen, which may be the same one again.
            if (distance < 1f)
            {
                switchrandompoint();
            }
        }
        else if (!isdead && !isidle && isAlert)
        {
            Quaternion newrotation = Quaternion.LookRotation(points[index].position - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, newrotation, Time.deltaTime * 4f);

            transform.position = Vector3.MoveTowards(transform.position, points[index].position, Time.deltaTime * speed);

            distance = Vector3.Distance(transform.position, points[index].position);
            if (distance < 1f)
            {
                switchrandompoint();
            }
        }
    }

    void switchrandompoint()
    {
        index = Random.Range(0, points.Length);
    }

    void switchstate()
    {
        int state = Random.Range(0, 2);
        // While alerted the random state change is ignored so the run is not interrupted; state 0
        // idles and state 1 walks.
        if (!isAlert)
        {
            if (state == 0)
            {
                isidle = true;
                _animation.Play(idleanim.name);
            }
            else if (state == 1)
            {
                isidle = false;
                _animation.Play(Walkanim.name);
                speed = walkspeed;
            }
        }
    }

    public void death()
    {
        if (!isdead)
        {
            // CancelInvoke stops the repeating state change and any pending alertOff, so no state
            // change runs on the dead animal.
            CancelInvoke();

            isdead = true;
            _animation.Play(deathanim.name);

            GameGUI.instance.addscore(countindex);

            Invoke("disbaleanimal", 4f);
        }
    }

    void disbaleanimal()
    {
        gameObject.SetActive(false);
    }

    public void alertOn()
    {
        isAlert = true;
        isidle = false;
        _animation.Play(runanim.name);
        speed = runspeed;
        print("AlertOn");
        // Each call queues its own alertOff; after it, the run speed and animation stay until the
        // next switchstate.
        Invoke("alertOff", 6);
    }

    public void alertOff()
    {
        isAlert = false;
    }

}
