using System.Collections;
using UnityEngine;

/// <summary>
/// Plays a sound on spawn, then on hitting anything not tagged Bird waits, explodes and destroys
/// itself.
/// </summary>
public class BasicBomb : CircusBehaviour
{
  [SerializeField] private ParticleSystem _smoke;
  [SerializeField] private float _delayTime;
  [SerializeField] private AudioClip[] m_AudioClips;
  private AudioSource _audioSource;

  void Start()
  {
    _audioSource = GetComponent<AudioSource>();
    // Needs an AudioSource on the object and at least two clips: index 0 on spawn, index 1 for the
    // explosion.
    _audioSource.PlayOneShot(m_AudioClips[0]);
  }

  private void OnCollisionEnter2D(Collision2D col)
  {
    if (!col.gameObject.CompareTag("Bird"))
    {
      // Every later collision starts another coroutine, so the explosion can fire more than once.
      StartCoroutine(Dropped());
    }
  }

  public IEnumerator Dropped()
  {
    if (_delayTime > 0)
    {
      m_Animator.SetTrigger("OnGround");
    }

    yield return new WaitForSeconds(_delayTime);

    _audioSource.Stop();
    _audioSource.PlayOneShot(m_AudioClips[1]);
    m_Animator.SetTrigger("Boom");

    // This is a fixed wait for the explosion animation before the object is removed.
    yield return new WaitForSeconds(1.25f);

    Destroy (this.gameObject);
  }
}
