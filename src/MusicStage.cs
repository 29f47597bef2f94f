/*
 * Loops the scene's AudioSource from Start; the static instance holds the last one awoken, so
 * other code can call Stop.
 */
using UnityEngine;

public class MusicStage : MonoBehaviour
{
  public static MusicStage instance { get; protected set; }

  private AudioSource m_AudioSource;

  void Awake()
  {
    instance = this;
    m_AudioSource = GetComponent<AudioSource>();
  }

  void Start()
  {
    m_AudioSource.loop = true;
    m_AudioSource.Play();
  }

  public void Stop()
  {
    m_AudioSource.Stop();
  }
}
