/*
 * Flies horizontally with a constant acceleration while holding the height it had at start. Start
 * sets the signs of speed and acceleration from m_Direction, then loops forever, calling
 * LateFixedUpdate after each physics step to reset y, so gravity or collisions cannot shift the
 * bird vertically.
 */
using System.Collections;
using UnityEngine;

public class Bird : CircusBehaviour
{
    private enum Direction
    {
        LEFT,
        RIGHT
    }

    [SerializeField] private float m_Velocity = 3;
    [SerializeField] private float m_Acceleration;
    [SerializeField] private Direction m_Direction;
    private float m_CurrentVelocity;
    private float m_CurrentAcceleration;
    private float m_Y;

    IEnumerator Start()
    {
        switch (m_Direction)
        {
            case Direction.LEFT:
                TurnLeft();
                m_CurrentVelocity = -Mathf.Abs(m_Velocity);
                m_CurrentAcceleration = -Mathf.Abs(m_Acceleration);
                break;
            case Direction.RIGHT:
                TurnRight();
                m_CurrentVelocity = Mathf.Abs(m_Velocity);
                m_CurrentAcceleration = Mathf.Abs(m_Acceleration);
                break;
        }

        if (m_Animator != null)
        {
            m_Animator.SetTrigger(CircusHash.BirdFly);
        }

        m_Y = transform.position.y;

        while (true)
        {
            yield return new WaitForFixedUpdate();

            LateFixedUpdate();
        }
    }

    private void FixedUpdate()
    {
        // With a LEFT heading, speed 3 and acceleration 1 become -3 and -1, so at a 0.02 s step
        // the velocity goes -3, -3.02, -3.04 and so on.
        m_CurrentVelocity += m_CurrentAcceleration * Time.fixedDeltaTime;

        m_Rigidbody2D.velocity = new Vector2(m_CurrentVelocity, 0);
    }

    private void LateFixedUpdate()
    {
        var newPosition = transform.position;
        newPosition.y = m_Y;
        transform.position = newPosition;
    }
}
