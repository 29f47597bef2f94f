/*
 * The player's character: touching a controllable calls its hold hook and leaving calls its
 * take-off hook. Touching a Bird-tagged object or a BasicBomb while playing kills it, which turns
 * off the stage's control and opens the Failed popup.
 */
using UnityEngine;

public class Clown : CircusBehaviour
{
  public enum ClownState
  {
    PLAYING,
    DIEING,
    VICTORY
  }

  [SerializeField]
  private Transform m_GroundCheck;

  public ClownState State { get; set; }

  public bool WalkingAnimation
  {
    set { m_Animator.SetBool("Walking", value); }
  }

  // Standing on something between the feet and m_GroundCheck, the clown's own layer left out.
  public bool CanJump
  {
    get
    {
      // ~(1 << layer) keeps every layer but the clown's own; on layer 8 only bit 8 is cleared, so
      // the clown's own layer is never hit.
      return State == ClownState.PLAYING
        && Physics2D.Linecast(transform.position, m_GroundCheck.position, ~(1 << gameObject.layer));
    }
  }

  void OnCollisionEnter2D(Collision2D col)
  {
    var controllable = col.gameObject.GetComponent<CircusControllableBehaviour>();
    if (controllable != null)
    {
      controllable.OnClownHold();
    }

    if (State == ClownState.PLAYING
      && (col.gameObject.CompareTag("Bird") || col.gameObject.GetComponent<BasicBomb>() != null))
    {
      Die();
    }
  }

  void OnCollisionExit2D(Collision2D col)
  {
    var controllable = col.gameObject.GetComponent<CircusControllableBehaviour>();
    if (controllable != null)
    {
      controllable.OnClownTakeOff();
    }
  }

  private void Die()
  {
    State = ClownState.DIEING;
    StageController.instance.controllable = false;
    SS.SceneManager.Popup("Failed", true);
  }
}
