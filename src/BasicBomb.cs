/*
 * Plays the first clip when the bomb appears. Its first collision with anything not tagged Bird
 * starts a coroutine that waits _delayTime, plays the second clip with the Boom trigger, and
 * destroys the bomb 1.25 seconds later.
 */
using System.Collections;
using UnityEngine;

public class BasicBomb : CircusBehaviour
{
  [SerializeField] private ParticleSystem _smoke;
  [SerializeField] private float _delayTime;
  [SerializeField] private AudioClip[] m_AudioClips;
  private AudioSource _audioSource;
  private bool m_Dropped;

  void Start()
  {
    _audioSource = GetComponent<AudioSource>();
    _audioSource.PlayOneShot(m_AudioClips[0]);
  }

  private void OnCollisionEnter2D(Collision2D col)
  {
    if (!m_Dropped && !col.gameObject.CompareTag("Bird"))
    {
      // Only the first such collision starts the explosion.
      m_Dropped = true;
      StartCoroutine(Dropped());
    }
  }

  public IEnumerator Dropped()
  {
    // With a delay of zero the OnGround trigger is skipped and the explosion follows almost at
    // once.
    if (_delayTime > 0)
    {
      m_Animator.SetTrigger("OnGround");
    }

    yield return new WaitForSeconds(_delayTime);

    _audioSource.Stop();
    _audioSource.PlayOneShot(m_AudioClips[1]);
    m_Animator.SetTrigger("Boom");

    yield return new WaitForSeconds(1.25f);

    Destroy (this.gameObject);
  }
}
