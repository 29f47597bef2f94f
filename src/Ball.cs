/*
 * Drives a ball that the clown stands on, through hooks from CircusControllableBehaviour. It also
 * switches the walking animation flag of m_Clown on and off with movement. While the clown holds
 * on, it swaps the collider to a material with no bounce.
 */
using UnityEngine;
using DG.Tweening;

public class Ball : CircusControllableBehaviour
{
  protected CircleCollider2D m_CircleCollider2D;

  [SerializeField]
  private PhysicsMaterial2D m_BallMaterial;
  [SerializeField]
  private PhysicsMaterial2D m_BallNoBouncinessMaterial;
  [SerializeField]
  SpriteRenderer m_SpriteRenderer;
  [SerializeField]
  Sprite[] m_BallSprites;

  protected override void Awake()
  {
    base.Awake();
    m_CircleCollider2D = GetComponentInChildren<CircleCollider2D>();
    if(m_SpriteRenderer != null)
    {
      // The m_BallSprites array needs an entry at the index Const returns for the current stage.
      m_SpriteRenderer.sprite = m_BallSprites[Const.SpriteIndexByCurrentStage()];
    }
  }

  public override void Left()
  {
    base.Left();
		m_Clown.WalkingAnimation = true;
  }

  public override void Right()
  {
    base.Right();
		m_Clown.WalkingAnimation = true;
  }

  public override void Stand()
  {
    base.Stand();
		m_Clown.WalkingAnimation = false;
  }

  /// <summary>
  /// Stops rather than calling Stand, so the clown's walking flag is not cleared here.
  /// </summary>
  public override void OnWalkToStand()
  {
    Stop();
  }

  public override void OnClownHold()
  {
    // sharedMaterial is replaced on the collider found in Awake. The bouncing material comes back
    // only through OnClownTakeOff.
    m_CircleCollider2D.sharedMaterial = m_BallNoBouncinessMaterial;
  }

  public override void OnClownTakeOff()
  {
    m_CircleCollider2D.sharedMaterial = m_BallMaterial;
  }

  /// <summary>
  /// Destroys the object. This is separate from Disappear, which only starts the "Disappear" clip
  /// on this object's Animation component.
  /// </summary>
  public void OnDisappear()
  {
    Destroy(gameObject);
  }

  public void Disappear()
  {
    GetComponent<Animation>().Play("Disappear");
  }
}
