using UnityEngine;

/// <summary>
/// The 3D player model walking forward during the intro, until CameraFollow sets Stop.
/// </summary>
public class ThirdPersonWalking : MonoBehaviour
{
    public bool Stop;

    [Header("Movement")]
    public AnimationClip walkanim;
    public float speed = 2f;

    private Animation _animation;

    void Start()
    {
        _animation = GetComponent<Animation>();
        _animation.Play(walkanim.name);
    }

    void Update()
    {
        if (!Stop)
        {
            transform.position = transform.position + transform.forward * speed * Time.deltaTime;
        }
    }
}
