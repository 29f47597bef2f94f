/*
 * Returns the 2D launch velocity that reaches targetPoint after duration seconds, by solving dy =
 * vy·t − g·t²/2 with the magnitude of Physics2D gravity.
 */
using UnityEngine;

public class SSMath : MonoBehaviour
{
    public static Vector2 CalcVelocity(Vector3 startPoint, Vector3 targetPoint, float duration)
    {
        float vx = (targetPoint.x - startPoint.x) / duration;
        float vy = (targetPoint.y - startPoint.y + Physics2D.gravity.magnitude * duration * duration / 2) / duration;

        return new Vector2(vx, vy);
    }
}
