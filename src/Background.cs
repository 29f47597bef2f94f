/*
 * Keeps three background parts tiling endlessly around a moving target along the x axis. Whenever
 * the target nears the outer third of the strip, the part on the opposite end is moved a full
 * strip length past the other end. The m_Parts array is then rotated so that index 0 stays the
 * leftmost part and index 2 the rightmost.
 */
using UnityEngine;

public class Background : MonoBehaviour
{

  [SerializeField]
  private Transform[] m_Parts;
  [SerializeField]
  private Transform m_Target;

  private Transform m_Left;
  private Transform m_Right;
  private float m_Width;
  private float m_JumpDistance;


  void Awake()
  {
    ReAssign();

    // Half the span from the left part to the right part is the spacing between neighbours. For
    // example, left at 0 and right at 20 gives a width of 10 and a jump of 30.
    m_Width = (m_Right.position.x - m_Left.position.x) / 2f;
    m_JumpDistance = m_Width * 3f;
  }

  void ReAssign()
  {
    m_Left = m_Parts[0];
    m_Right = m_Parts[2];
  }

  void Update()
  {
    if (m_Target != null)
    {
      // With right at 20 and width 10, this fires at x >= 15. The left part moves from 0 to 30,
      // and the array rotates so the old middle part becomes the left one.
      if (m_Target.position.x >= m_Right.position.x - m_Width / 2f)
      {
        Vector3 _Position = m_Left.position;
        _Position.x += m_JumpDistance;
        m_Left.position = _Position;

        Transform _Transform = m_Parts[0];
        m_Parts[0] = m_Parts[1];
        m_Parts[1] = m_Parts[2];
        m_Parts[2] = _Transform;
        ReAssign();
      }
      else
        if (m_Target.position.x <= m_Left.position.x + m_Width / 2f)
      {
        Vector3 _Position = m_Right.position;
        _Position.x -= m_JumpDistance;
        m_Right.position = _Position;

        Transform _Transform = m_Parts[2];
        m_Parts[2] = m_Parts[1];
        m_Parts[1] = m_Parts[0];
        m_Parts[0] = _Transform;
        ReAssign();
      }
    }
  }
}
