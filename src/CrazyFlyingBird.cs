/*
 * Moves the bird with DOTween along a two-point path from its start to an offset point, either
 * once or back and forth forever, and flips its facing at each waypoint. The offset components are
 * used as absolute values, so the end point is always above the start and, for LEFT or RIGHT, to
 * that side; VERTICAL moves straight up.
 */
using DG.Tweening;
using UnityEngine;

public class CrazyFlyingBird : CircusBehaviour
{
    public enum DirectionType
    {
        LEFT,
        RIGHT,
        VERTICAL
    }

    [SerializeField] private Vector2 m_MovingDistance;
    [SerializeField] private DirectionType m_Direction;
    [SerializeField] private float m_MovingTime = 3;
    [SerializeField] private bool m_PingPong;

    private Vector2 mFromPosition;
    private Vector2 mToPosition;

    void Start()
    {
        mFromPosition = new Vector2(m_Rigidbody2D.position.x, m_Rigidbody2D.position.y);
        if (m_Direction == DirectionType.LEFT)
        {
            TurnLeft();
            mToPosition = new Vector2(mFromPosition.x - System.Math.Abs(m_MovingDistance.x), mFromPosition.y + System.Math.Abs(m_MovingDistance.y));
        }
        else if (m_Direction == DirectionType.RIGHT)
        {
            TurnRight();
            mToPosition = new Vector2(mFromPosition.x + System.Math.Abs(m_MovingDistance.x), mFromPosition.y + System.Math.Abs(m_MovingDistance.y));
        }
        else if (m_Direction == DirectionType.VERTICAL)
        {
            TurnLeft();
            mToPosition = new Vector2(mFromPosition.x, mFromPosition.y + System.Math.Abs(m_MovingDistance.y));
        }

        // With SetSpeedBased, DOTween reads m_MovingTime as units per second, so a 5-unit path at
        // value 3 takes about 1.7 seconds; zero or less skips movement and leaves the bird in
        // place.
        if (m_MovingTime > 0)
        {
            var paths = new Vector3[] {mFromPosition, mToPosition};

            if (m_PingPong)
            {
                // Loops of -1 run forever, and Yoyo plays the path back from the far point each
                // time.
                transform.DOPath(paths, m_MovingTime, PathType.CatmullRom, PathMode.TopDown2D, 5, Color.yellow)
                .SetEase(Ease.Linear)
                .SetSpeedBased()
                .SetLoops(-1, LoopType.Yoyo)
                .OnWaypointChange(OnTurningPoint);
            }
            else
            {
                transform.DOPath(paths, m_MovingTime, PathType.CatmullRom, PathMode.TopDown2D, 5, Color.yellow)
                .SetEase(Ease.Linear)
                .SetSpeedBased()
                .OnWaypointChange(OnTurningPoint);
            }
        }

        m_Animator.SetTrigger(CircusHash.BirdFly);
    }

    private void OnTurningPoint(int pointIndex)
    {
        // As the waypoint index alternates, LEFT faces left on even indices and right on odd ones,
        // RIGHT does the reverse, and VERTICAL always faces left.
        if (
            (m_Direction == DirectionType.LEFT && pointIndex % 2 == 0)
            || (m_Direction == DirectionType.RIGHT && pointIndex % 2 != 0)
            || (m_Direction == DirectionType.VERTICAL))
        {
            TurnLeft();
        }
        else
        {
            TurnRight();
        }
    }
}
