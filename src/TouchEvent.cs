/*
 * Gives a UI element press and release behaviour. Once in Awake, it looks for the first component
 * on m_Target that implements ITouchBehaviour. It binds the named methods on that component as
 * parameterless delegates. TouchManager then calls OnPress and OnRelease, and each call runs the
 * matching delegate. The image tint and the release sound change only when the state actually
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class TouchEvent : MonoBehaviour
{
  public delegate void Callback();

  private enum State
  {
    RELEASE,
    PRESS
  }

  [SerializeField]
  private GameObject m_Target;
  [SerializeField]
  private string m_OnPressMethod;
  [SerializeField]
  private string m_OnReleaseMethod;
  [SerializeField]
  private bool m_InvertAlpha;

  private Callback m_CachedOnPress;
  private Callback m_CachedOnRelease;

  /// <summary>
  /// By default a pressed element is opaque and a released one half transparent. m_InvertAlpha
  /// swaps the two.
  /// </summary>
  private Color m_PressColor = new Color(1f, 1f, 1f, 1f);
  private Color m_ReleaseColor = new Color(1f, 1f, 1f, 0.5f);

  private Image m_Image;
  private State m_State;
  private AudioSource m_AudioSource;

  void Awake()
  {
    Cache();
  }

  void Cache()
  {
    if (m_InvertAlpha)
    {
      m_PressColor = new Color(1f, 1f, 1f, 0.5f);
      m_ReleaseColor = new Color(1f, 1f, 1f, 1f);

    }

    m_Image = GetComponent<Image>();
    m_AudioSource = GetComponent<AudioSource>();

    if (m_Target != null)
    {
      MonoBehaviour[] _MonoBehaviours = m_Target.GetComponents<MonoBehaviour>();

      for (int i = 0; i < _MonoBehaviours.Length; i++)
      {
        // Only the first component that implements the interface is used, even if several
        // components on the target qualify.
        if (typeof(ITouchBehaviour).IsAssignableFrom(_MonoBehaviours[i].GetType()))
        {
          Cache(_MonoBehaviours[i], ref m_CachedOnPress, m_OnPressMethod);
          Cache(_MonoBehaviours[i], ref m_CachedOnRelease, m_OnReleaseMethod);
          break;
        }
      }
    }
  }

  void Cache(MonoBehaviour mono, ref Callback cachedCallback, string methodName)
  {
    if (!string.IsNullOrEmpty(methodName))
    {
      // CreateDelegate throws if the named method does not fit the parameterless void signature of
      // Callback. Empty names leave the callback null.
      cachedCallback = (Callback)System.Delegate.CreateDelegate(typeof(Callback), mono, methodName);
    }
  }

  public void OnPress()
  {
    if (m_CachedOnPress != null)
    {
      m_CachedOnPress();
    }

    // m_State starts as RELEASE, the enum's first value. A release with no press before it
    // therefore plays no sound and does not retint.
    if (m_State != State.PRESS)
    {
      if (m_Image != null)
        m_Image.color = m_PressColor;

      m_State = State.PRESS;
    }
  }

  public void OnRelease()
  {
    if (m_CachedOnRelease != null)
    {
      m_CachedOnRelease();
    }

    if (m_State != State.RELEASE)
    {
      if (m_AudioSource != null)
      {
        m_AudioSource.Play();
      }

      if (m_Image != null)
        m_Image.color = m_ReleaseColor;

      m_State = State.RELEASE;
    }
  }
}
