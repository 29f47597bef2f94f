using UnityEngine;

/// <summary>
/// Flies horizontally at a constant speed while bobbing between two heights set around its starting
/// y.
/// </summary>
public class Bat : CircusBehaviour
{
    public enum MovingDirection
    {
        LEFT,
        RIGHT
    }

    [SerializeField] private MovingDirection m_MovingDirection;
    [SerializeField] private float m_Velocity = 1;
    [SerializeField] private float m_Radius = 1;
    private float maxYPosition;
    private float minYPosition;
    private bool isMovingUp = true;

    void Start() 
    {
        SettingUp();
    }

    private void SettingUp()
    {
        // The band is fixed once from the starting y, so moving the bat later does not shift
        // it unless SettingUp runs again.
        maxYPosition = transform.position.y + m_Radius;
        minYPosition = transform.position.y - m_Radius;
        if (m_MovingDirection == MovingDirection.LEFT)
        {
            gameObject.transform.localRotation = Quaternion.identity;
        }
        else
        {
            // This is a quaternion built from raw components, not Euler angles, so it does not
            // mean 180 degrees.
            gameObject.transform.localRotation = new Quaternion(0, 180, 0, 0);
        }
    }

    void FixedUpdate()
    {
        switch (m_MovingDirection)
        {
            case MovingDirection.LEFT:
                transform.position += Vector3.left * m_Velocity * Time.fixedDeltaTime;
                break;
            case MovingDirection.RIGHT:
                transform.position += Vector3.right * m_Velocity * Time.fixedDeltaTime;
                break;
        }

        // The bat climbs at the horizontal speed and dives 2.5 times faster. With velocity 1 and
        // radius 1, the climb over 2 units takes 2 s and the dive takes 0.8 s.
        if (transform.position.y < maxYPosition && isMovingUp)
        {
            transform.position += Vector3.up * m_Velocity * Time.fixedDeltaTime;
        }
        else if (transform.position.y > minYPosition && !isMovingUp)
        {
            transform.position += Vector3.down * m_Velocity * Time.fixedDeltaTime * 2.5f;
        }
        
        if (transform.position.y >= maxYPosition || transform.position.y <= minYPosition)
        {
            isMovingUp = !isMovingUp;
        }

    }
    
    /// <summary>
    /// Lets a spawner override the inspector values and then rebuild the band from the bat's
    /// current position.
    /// </summary>
    public void BossSetting(MovingDirection direction, float velocity, float radius)
    {
        m_MovingDirection = direction;
        m_Velocity = velocity;
        m_Radius = radius;
        SettingUp();
    }
}
