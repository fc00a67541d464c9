/*
 * Flies the object toward one of the assigned points each frame, turning gradually, and picks a
 * new random point once it is within one unit. Calling death stops the flight, plays the death
 * clip and adds countindex to the score through GameGUI. One second later the rigidbody starts
 * falling under gravity, and three seconds after that the object is deactivated. Start must have
 * cached the Animation and Rigidbody before death is called.
 */
using UnityEngine;

public class Birds : MonoBehaviour
{
    public float speed = 5;

    [Header("Points")]
    public Transform[] points;
    private int index = 0;

    private float distance;

    [Header("Flying")]
    public AnimationClip flyinganim;

    [Header("Death")]
    public AnimationClip deathanim;
    public int countindex;
    private bool isdead;

    private Rigidbody _rigidbody;
    private Animation _animation;

    // Start is called before the first frame update
    void Start()
    {
        _animation = GetComponent<Animation>();
        _rigidbody = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!isdead)
        {
            // points must not be empty, and index always stays in range because it starts at 0 and
            // is only set by Random.Range.
            Quaternion _lookRotation =
           Quaternion.LookRotation(points[index].position - transform.position);

            // A factor of deltaTime * 2 turns the bird through a fraction of the remaining angle
            // each frame, about 3% at 60 fps, instead of snapping to face the point.
            transform.rotation =
            Quaternion.Slerp(transform.rotation, _lookRotation,
            Time.deltaTime * 2);

            transform.position = Vector3.MoveTowards
                (transform.position, points[index].position, Time.deltaTime * speed);

            distance = Vector3.Distance(transform.position, points[index].position);

            if (distance < 1f)
            {
                switchrandompoint();
            }
        }
    }

    void switchrandompoint()
    {
        // The integer Random.Range excludes its upper bound, so this gives 0 to Length - 1. It can
        // pick the point just reached.
        index = Random.Range(0, points.Length);
    }

    public void death()
    {
        // The guard means repeated hits score only once and schedule the fall only once.
        if(!isdead)
        {
            isdead = true;

            _animation.Play(deathanim.name);
            GameGUI.instance.addscore(countindex);
            Invoke("usegravity", 1f);
        }
    }

    void usegravity()
    {
        _rigidbody.isKinematic = false;
        _rigidbody.useGravity = true;
        Invoke("disbalebird", 3f);
    }

    void disbalebird()
    {
        gameObject.SetActive(false);
    }
}
