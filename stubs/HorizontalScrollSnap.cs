// Small working replacement for the UI extensions' horizontal scroll snap: the page shown and the
// event raised when a swipe changes it.
using System;
using UnityEngine;

public class HorizontalScrollSnap : MonoBehaviour
{
  int m_CurrentPage;

  public event Action<int> onPageChanged;

  /// <summary>Moves to a page as a swipe would; the event is raised only when the page changes.</summary>
  public void GoToScreen(int page)
  {
    if (page == m_CurrentPage) return;
    m_CurrentPage = page;
    if (onPageChanged != null) onPageChanged(page);
  }
}
