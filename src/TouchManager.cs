/*
 * Routes touch and mouse input to TouchEvent components on UI colliders. Each finger's screen
 * point is turned into a world point with the UI camera. OverlapPoint then picks a collider on the
 * layers that camera culls. The collider each finger is on is kept in m_Current, indexed by
 * fingerId. Down, Move and Up compare that stored collider with the one under the pointer to send
 * press and release. The TouchEvent lookup for each collider is cached.
 */
using UnityEngine;
using System.Collections.Generic;

public class TouchManager : MonoBehaviour
{
  private const int MAX_FINGER = 10;

  public static TouchManager instance { get; protected set; }

  [SerializeField]
  private Camera m_CameraUI;

  private int m_UILayerMask;
  private const string ON_PRESS = "OnPress";
  private const string ON_RELEASE = "OnRelease";

  /// <summary>
  /// Slots are indexed directly by fingerId, and the mouse uses slot 0, so ids must lie from 0 to
  /// 9.
  /// </summary>
  private Collider2D[] m_Current = new Collider2D[MAX_FINGER];
  private Dictionary<Collider2D, TouchEvent> m_TouchEvents = new Dictionary<Collider2D, TouchEvent>(MAX_FINGER);

  void Awake()
  {
    instance = this;
    // The camera's culling mask doubles as the layer mask for the overlap test, so only colliders
    // that camera renders can be hit.
    m_UILayerMask = m_CameraUI.cullingMask;
  }

  void Update()
  {
    Touch();
    // The mouse is read only when there are no touches, so it never competes with a real finger
    // for slot 0.
    if (Input.touchCount == 0)
      Mouse();
  }

  void Touch()
  {
    for (int i = 0; i < Input.touchCount; i++)
    {
      switch (Input.GetTouch(i).phase)
      {
        case TouchPhase.Began:
          Down(Input.GetTouch(i).position, Input.GetTouch(i).fingerId);
          break;
        case TouchPhase.Ended:
        case TouchPhase.Canceled:
          Up(Input.GetTouch(i).position, Input.GetTouch(i).fingerId);
          break;
        case TouchPhase.Moved:
          Move(Input.GetTouch(i).position, Input.GetTouch(i).fingerId);
          break;

      }
    }
  }

  void Mouse()
  {
    if (Input.GetMouseButtonDown(0))
    {
      Down(Input.mousePosition, 0);
    }
    else
      if (Input.GetMouseButtonUp(0))
    {
      Up(Input.mousePosition, 0);
    }
    else
        if (Input.GetMouseButton(0))
    {
      Move(Input.mousePosition, 0);
    }
  }

  void Down(Vector2 screenPoint, int fingerId)
  {
    m_Current[fingerId] = RayCast(screenPoint);
    OnPress(m_Current[fingerId]);
  }

  void Up(Vector2 screenPoint, int fingerId)
  {
    // The collider pressed earlier is released, whatever now lies under the pointer. The slot then
    // stores the collider under the release point, and that collider gets no press.
    OnRelease(m_Current[fingerId]);
    m_Current[fingerId] = RayCast(screenPoint);
  }

  void Move(Vector2 screenPoint, int fingerId)
  {
    Collider2D _Collider = RayCast(screenPoint);

    // Sliding off a collider releases it. Sliding onto one presses it. Moving straight from one
    // collider to another releases the old one, then presses the new one.
    if (_Collider == null && m_Current[fingerId] != null)
    {
      OnRelease(m_Current[fingerId]);
      m_Current[fingerId] = null;
    }
    else if (_Collider != null && m_Current[fingerId] == null)
    {
      m_Current[fingerId] = _Collider;
      OnPress(m_Current[fingerId]);

    }
    else if (_Collider != null && m_Current[fingerId] != null && m_Current[fingerId] != _Collider)
    {
      OnRelease(m_Current[fingerId]);
      m_Current[fingerId] = _Collider;
      OnPress(m_Current[fingerId]);
    }


  }

  Collider2D RayCast(Vector2 screenPoint)
  {
    Vector2 _World = m_CameraUI.ScreenToWorldPoint(screenPoint);
    return Physics2D.OverlapPoint(_World, m_UILayerMask);
  }


  void OnPress(Collider2D collider)
  {
    if (collider == null)
    {
      return;
    }

    if (!m_TouchEvents.ContainsKey(collider))
    {
      // A missing TouchEvent is cached as null, so colliders without one are looked up only once
      // and then ignored.
      m_TouchEvents.Add(collider, collider.GetComponent<TouchEvent>());
    }

    if (m_TouchEvents[collider] != null)
    {
      m_TouchEvents[collider].OnPress();
    }
  }

  void OnRelease(Collider2D collider)
  {
    if (collider == null)
    {
      return;
    }

    if (!m_TouchEvents.ContainsKey(collider))
    {
      m_TouchEvents.Add(collider, collider.GetComponent<TouchEvent>());
    }

    if (m_TouchEvents[collider] != null)
    {
      m_TouchEvents[collider].OnRelease();
    }
  }
}
