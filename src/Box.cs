using UnityEngine;

public class Box : CircusBehaviour
{
  [SerializeField]
  private GameObject m_BallPrefab;

  public bool containsBall;
  public bool ready;

  private bool m_Broken;

  void OnCollisionEnter2D(Collision2D col)
  {
    // Destroy waits for the frame's end; m_Broken stops a second hit leaving a second ball.
    if (ready && !m_Broken)
    {
      m_Broken = true;
      if (containsBall)
      {
        Instantiate(m_BallPrefab, transform.position, Quaternion.identity);
      }
      Destroy(gameObject);
    }
  }
}
