/*
 * Moves the target's local position sinusoidally around its start, by (max − min) times sin(time),
 * with a period of about 6.28 seconds. It swings between base − (max − min) and base + (max −
 * min), and z is reset to 0 on assignment from Vector2.
 */
using UnityEngine;

public class SpriteMaskExample06Translator : MonoBehaviour
{
    public Transform target;

    public Vector2 min;
    public Vector2 max;

    private Vector2 basePosition;
    private Vector2 deltaPosition;

	// Use this for initialization
	void Start ()
    {
        basePosition = target.localPosition;
        deltaPosition = max - min;
	}

    // Update is called once per frame
    void Update()
    {
        float sin = Mathf.Sin(Time.time);
        Vector2 delta = deltaPosition;
        delta.Scale(new Vector2(sin, sin));
        target.localPosition = basePosition + delta;
    }
}
