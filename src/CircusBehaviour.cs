/*
 * Base for the game's actors: Awake caches the Animator on it or a child, its Rigidbody2D and the
 * scene's first Clown and Follower; TurnLeft and TurnRight only set the x scale's sign.
 */
using UnityEngine;

public class CircusHash
{
  public static int BirdFly = Animator.StringToHash("BirdFly");
}

public class CircusBehaviour : MonoBehaviour
{
  protected Animator m_Animator;
  protected Rigidbody2D m_Rigidbody2D;
  protected Clown m_Clown;
  protected Follower m_Follower;

  /// <summary>
  /// Overrides must call base.Awake, or these fields stay null.
  /// </summary>
  protected virtual void Awake()
  {
    m_Animator = GetComponentInChildren<Animator>();
    m_Rigidbody2D = GetComponent<Rigidbody2D>();
    m_Clown = FindObjectOfType<Clown>();
    m_Follower = FindObjectOfType<Follower>();
  }

  // The art faces left unturned: a positive x scale faces left.
  protected void TurnLeft()
  {
    Vector3 _Scale = transform.localScale;
    _Scale.x = Mathf.Abs(_Scale.x);
    transform.localScale = _Scale;
  }

  protected void TurnRight()
  {
    Vector3 _Scale = transform.localScale;
    _Scale.x = -Mathf.Abs(_Scale.x);
    transform.localScale = _Scale;
  }
}
