/*
 * Lets a flying bird spot the clown and bomb it. While flying, each physics step checks for a
 * clear line to the clown within m_RangeX horizontally. On success it disables any Bird mover and
 * glides along a DOTween path. Reaching the path's low point drops a bomb aimed at the clown, and
 * reaching its end destroys the bird.
 */
using UnityEngine;
using UnityEngine.Serialization;
using DG.Tweening;

public class SmartBombing : CircusBehaviour
{
  [FormerlySerializedAs("_bomb")]
  [SerializeField] private GameObject m_BombPrefab;
  [SerializeField] private float m_GlideSpeed = 8.0f;
  [SerializeField] private float m_GlideMinY_ToClown = 5.0f;
  [SerializeField] private float m_GlideDeltaX = 5;
  [SerializeField] private float m_RangeX = 12.0f;
  [SerializeField] private float m_DropTime = 1.0f;

  private int m_ExceptClownLayer;

  private enum State
  {
    FLY,
    GLIDE,
    DROPPED
  };

  private State m_State;

  private void Glide()
  {
    var path = new Vector3[2];

    // The low point lies m_GlideDeltaX toward the clown and m_GlideMinY_ToClown above it; for
    // example, bird x 10, clown x 3 and delta 5 give x 5.
    var towardsToClown = transform.position.x >= m_Clown.transform.position.x ? 1 : -1;
    path[0] = new Vector3(transform.position.x - towardsToClown * m_GlideDeltaX, m_Clown.transform.position.y + m_GlideMinY_ToClown, 0);
    // Reflect flips the x of the vector from the low point back to the bird, so the exit mirrors
    // the approach: bird (10,8) and low point (5,3) give (-5,5), scaled to 20 units, ending near
    // (-9.1,17.1).
    path[1] = Vector3.Reflect(transform.position - path[0], Vector3.right).normalized * 20 + path[0];
    transform
      .DOPath(path, m_GlideSpeed, PathType.CatmullRom, PathMode.Full3D, 10, Color.yellow)
      .SetSpeedBased()
      .SetEase(Ease.Linear)
      .OnWaypointChange(OnWaypointChange);
  }

  private void OnWaypointChange(int i)
  {
    // DOPath starts from the current position as waypoint 0, so 1 is the low point and 2 is the
    // far end.
    switch (i)
    {
      case 1:
        Drop();
        break;
      case 2:
        Destroy(this.gameObject);
        break;
    }
  }

  protected override void Awake()
  {
    base.Awake();

    // A mask of every layer except Ignore Raycast, so objects on that layer do not block the line
    // of sight.
    m_ExceptClownLayer = ~(1 << LayerMask.NameToLayer("Ignore Raycast"));
  }

  private void FixedUpdate()
  {
    switch (m_State)
    {
      case State.FLY:
        if (DetectClown())
        {
          m_State = State.GLIDE;
          var bird = GetComponent<Bird>();
          if (bird != null)
          {
            bird.enabled = false;
          }
          Glide();
        }
        break;
    }
  }

  private bool DetectClown()
  {
    var hit = Physics2D.Linecast(transform.position, m_Clown.transform.position, m_ExceptClownLayer);
    float distance = Mathf.Abs(transform.position.x - m_Clown.transform.position.x);

    return !hit && distance <= m_RangeX;
  }

  private void Drop()
  {
    GameObject bomb = Instantiate(m_BombPrefab, transform.position, Quaternion.identity);
    var clownPositionAfter = m_Clown.transform.position;
    var bombPosition = transform.position;
    var velocityX = (clownPositionAfter.x - bombPosition.x) / m_DropTime;
    // Same ballistic solve as the boss throw, aimed at where the clown is at drop time: 4 units
    // above it with a 1-second drop gives vy = (-4 + 4.905) / 1 ≈ 0.9.
    var velocityY = (clownPositionAfter.y - bombPosition.y + Physics2D.gravity.magnitude * m_DropTime * m_DropTime / 2) / m_DropTime;
    bomb.GetComponent<Rigidbody2D>().velocity = new Vector2(velocityX, velocityY);
    m_State = State.DROPPED;
  }

  private void OnDrawGizmos()
  {
    Gizmos.color = Color.yellow;
    Gizmos.DrawLine(transform.position, transform.position - new Vector3(m_GlideDeltaX, 0, 0));
    Gizmos.color = Color.green;
    Gizmos.DrawWireSphere(transform.position, m_RangeX);
  }
}
