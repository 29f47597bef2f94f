using UnityEngine;

/// <summary>
/// Flies straight toward Target, then hands control to Bird once it arrives.
/// </summary>
public class TargetBird : CircusBehaviour
{
    [SerializeField]
    public Transform Target;
    [SerializeField]
    private float m_VelocityMagnitude;
    private Vector3 m_Velocity;

    void Start()
    {
        m_Animator.SetTrigger(CircusHash.BirdFly);
        TurnLeft();
    }

    void Update()
    {
        // Setting velocity each frame can overshoot the 0.01 threshold when speed × frame time is
        // larger than that, and the bird then jitters around the target.
        m_Rigidbody2D.velocity = (Vector2)(Target.position - transform.position).normalized * m_VelocityMagnitude;
        var distance = Vector3.Distance(transform.position, Target.position);
        if (distance <= 0.01f)
        {
            var bird = GetComponent<Bird>();
            bird.enabled = true;
            this.enabled = false;
        }
    }
}
