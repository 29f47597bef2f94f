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
        // A physics step moves the bird up to speed × step time, so within one step it is put on
        // the target instead of flying past it.
        m_Rigidbody2D.velocity = (Target.position - transform.position).normalized * m_VelocityMagnitude;
        var distance = Vector3.Distance(transform.position, Target.position);
        if (distance <= m_VelocityMagnitude * Time.fixedDeltaTime)
        {
            transform.position = Target.position;
            var bird = GetComponent<Bird>();
            bird.enabled = true;
            this.enabled = false;
        }
    }
}
