using UnityEngine;

public class SpriteMaskExample06Scaller : MonoBehaviour {

    public Transform target;

    // Update is called once per frame
    void Update()
    {
        // The factor ranges from -0.2 to 0.2, so x and y scale between 0.8 and 1.2 in opposite
        // directions. Z scale is 0.
        float factor = 0.2f * Mathf.Sin(Time.time);
        target.localScale = new Vector3(1 - factor, 1 + factor, 0);
    }
}
