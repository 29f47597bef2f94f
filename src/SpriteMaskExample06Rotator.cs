/*
 * Spins each listed transform about its local z axis at 10 degrees per second: clockwise (negative
 * angle) for the first array and counterclockwise for the second.
 */
using UnityEngine;

public class SpriteMaskExample06Rotator : MonoBehaviour
{

    public Transform[] clockwise;
    public Transform[] counterclockwise;

	// Update is called once per frame
	void Update ()
    {
        float delta = Time.deltaTime * 10f;

        for (int i = 0; i < clockwise.Length; ++i)
        {
            clockwise[i].Rotate(0, 0, -delta);
        }

        for (int i = 0; i < counterclockwise.Length; ++i)
        {
            counterclockwise[i].Rotate(0, 0, delta);
        }
	}
}
