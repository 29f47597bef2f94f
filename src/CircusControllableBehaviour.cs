/*
 * Moves a rigidbody sideways: Left, Right and Stand set a direction that FixedUpdate writes into
 * the x velocity while a controllable StageController exists. Stand skips that write, so the body
 * keeps its velocity until Stop; the Clown calls the hold and take-off hooks.
 */
using UnityEngine;

public class CircusControllableBehaviour : CircusBehaviour, ITouchBehaviour
{
  [SerializeField]
  private float m_Speed = 5f;

  // -1 walking left, 1 walking right, 0 standing.
  private float m_Direction;

  public virtual void Left()
  {
    m_Direction = -1f;
  }

  public virtual void Right()
  {
    m_Direction = 1f;
  }

  public virtual void Stand()
  {
    m_Direction = 0f;
    OnWalkToStand();
  }

  void FixedUpdate()
  {
    if (m_Direction != 0f && StageController.instance != null && StageController.instance.controllable)
    {
      Vector2 _Velocity = m_Rigidbody2D.velocity;
      _Velocity.x = m_Direction * m_Speed;
      m_Rigidbody2D.velocity = _Velocity;
    }
  }

  public virtual void OnWalkToStand()
  {
  }

  public virtual void OnClownHold()
  {
  }

  public virtual void OnClownTakeOff()
  {
  }

  public void Stop()
  {
    m_Rigidbody2D.velocity = Vector2.zero;
  }
}
