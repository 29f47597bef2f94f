/*
 * On destruction tells the Boss1 found in Awake on the Boss-tagged object that the ball is gone;
 * without one it does nothing.
 */
using UnityEngine;

public class Boss1BallDestroyDetector : MonoBehaviour
{
    private Boss1 m_Boss1;

    void Awake()
    {
        var bossObject = GameObject.FindGameObjectWithTag("Boss");
        if (bossObject != null)
        {
            m_Boss1 = bossObject.GetComponent<Boss1>();
        }
    }

    void OnDestroy()
    {
        if (m_Boss1 != null)
        {
            m_Boss1.OnBallDestroy();
        }
    }
}
