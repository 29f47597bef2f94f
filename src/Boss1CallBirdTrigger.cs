/*
 * Destroys any object tagged Ball that enters this trigger collider.
 */
using UnityEngine;

public class Boss1CallBirdTrigger : MonoBehaviour
{
  [SerializeField] private Boss1 m_Boss1;

  void OnTriggerEnter2D(Collider2D col)
  {
    if (col.gameObject.tag == "Ball")
    {
      Destroy(col.gameObject);
    }
  }
}
