using UnityEngine;

// On the camera: follows Target's x and y, keeping its own z.
public class Follower : MonoBehaviour
{
  public Transform Target;

  void LateUpdate()
  {
    if (Target != null)
    {
      Vector3 _Position = Target.position;
      _Position.z = transform.position.z;
      transform.position = _Position;
    }
  }
}
