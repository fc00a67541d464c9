/*
 * Flies the duck along its points in order, then deactivates it and reports to DuckManager when
 * the route ends or when the duck dies and falls. It is built to be reused. initialization caches
 * the components and the starting local pose only on its first call, whichever of Start or
 * resetduck comes first. resetduck cancels any pending fall, restores that pose and the kinematic
 * state, and reactivates the duck at the first point.
 */
using UnityEngine;

public class Duck : MonoBehaviour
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

    [Header("Start")]
    private Vector3 initialpos;
    private Quaternion initialrot;
    private Rigidbody _rigidbody;
    private Animation _animation;

    // Start is called before the first frame update
    void Start()
    {
        initialization();   
    }

    // Update is called once per frame
    void Update()
    {
        if(!isdead)
        {
            Quaternion _lookRotation =
            Quaternion.LookRotation(points[index].position - transform.position);

            transform.rotation =
            Quaternion.Slerp(transform.rotation, _lookRotation,
            Time.deltaTime * 2);

            transform.position = Vector3.MoveTowards
                (transform.position, points[index].position, Time.deltaTime * speed);

            distance = Vector3.Distance(transform.position, points[index].position);

            if(distance < 1f)
            {
                switchpoint();
            }
        }
    }

    void switchrandompoint()
    {
        index = Random.Range(0, points.Length);
    }

    void switchpoint()
    {
        // With 3 points, reaching index 2 gives 3 >= 3, so the duck leaves the route and is
        // counted. Otherwise it moves on to the next point in order.
        if (index + 1 >= points.Length)
        {
            gameObject.SetActive(false);
            // DuckManager is told both here, when the route ends, and in disbaleduck after a
            // death.
            DuckManager.instance.countducks();
        }
        else
        {
            index += 1;
        }
    }

    public void death()
    {
        if (!isdead)
        {
            isdead = true;

            _animation.Play(deathanim.name);
            GameGUI.instance.addscore(countindex);
            // The duck starts to fall after half a second, where Birds waits one second.
            Invoke("usegravity", 0.5f);
        }
    }

    void usegravity()
    {
        _rigidbody.isKinematic = false;
        _rigidbody.useGravity = true;
        Invoke("disbaleduck", 3f);
    }

    void disbaleduck()
    {
        gameObject.SetActive(false);
        DuckManager.instance.countducks();
    }

    void initialization()
    {
        // _rigidbody marks whether caching has already run, so later resets keep the first pose
        // and do not capture the current one.
        if(!_rigidbody)
        {
            _animation = GetComponent<Animation>();
            _rigidbody = GetComponent<Rigidbody>();
            initialpos = transform.localPosition;
            initialrot = transform.localRotation;
        }
    }

    public void resetduck()
    {
        initialization();
        // This drops pending usegravity and disbaleduck calls, so a duck reset mid-fall is not
        // deactivated and counted again later.
        CancelInvoke();
        // Going back to kinematic with no gravity stops the fall, so only this script's movement
        // drives the duck again.
        _rigidbody.isKinematic = true;
        _rigidbody.useGravity = false;
        transform.localPosition = initialpos;
        transform.localRotation = initialrot;
        index = 0;
        isdead = false;
        // The duck is activated last, after its pose, route index and death flag have all been
        // restored.
        gameObject.SetActive(true);
    }
}
