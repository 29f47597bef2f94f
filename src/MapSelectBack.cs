/*
 * Fades one map's background in or out on the map select screen by lerping the alpha of its child
 * sprite renderers over half a second. Each instance registers itself in the static list under its
 * map index, where the map selector looks it up. Only the index-0 background stays visible at
 * start. FadeIn activates the object before fading, and a finished fade-out deactivates it again.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapSelectBack : MonoBehaviour {

	const float FADE_TIME = 0.5f;

	[SerializeField]
	int m_MapIndex;

	SpriteRenderer[] m_SpriteRenderers;

	enum State {
		SHOW, HIDE, FADE_IN, FADE_OUT,
	}

	float m_Alpha;
	float m_SourceAlpha;
	float m_TargetAlpha;
	float m_Time;

	State m_State;

	public static Dictionary<int, MapSelectBack> list = new Dictionary<int, MapSelectBack>();

	void Awake() {

		// Passing true includes renderers on inactive children, so they fade too.
		m_SpriteRenderers = GetComponentsInChildren<SpriteRenderer>(true);

		// The first instance for an index is kept. Later duplicates are not registered.
		if (!list.ContainsKey (m_MapIndex)) {
			list.Add (m_MapIndex, this);
		}

		if (m_MapIndex != 0) {
			gameObject.SetActive (false);
			m_State = State.HIDE;
		}
	}

	void OnDestroy() {
		if (list.ContainsKey (m_MapIndex)) {
			list.Remove(m_MapIndex);
		}
	}
		
	public void FadeIn()
	{
		gameObject.SetActive (true);

		m_Time = 0;
		m_SourceAlpha = 0;
		m_TargetAlpha = 1;
		m_Alpha = m_SourceAlpha;
		UpdateAlpha();
		
		m_State = State.FADE_IN;
	}
	
	public void FadeOut()
	{
		m_Time = 0;
		m_SourceAlpha = 1;
		m_TargetAlpha = 0;
		m_Alpha = m_SourceAlpha;
		UpdateAlpha();
		
		m_State = State.FADE_OUT;
	}
		
	void Update () {
		
		if (m_State == State.FADE_IN || m_State == State.FADE_OUT) {
			m_Time += Time.deltaTime;
			m_Alpha = Mathf.Lerp (m_SourceAlpha , m_TargetAlpha , m_Time / FADE_TIME);
			UpdateAlpha ();
		}
		
		// m_Time keeps its final value after a fade ends, so this check also runs in SHOW and
		// HIDE, where the switch changes nothing.
		if (m_Time >= FADE_TIME) {
			switch (m_State) {
			case State.FADE_IN:
				m_State = State.SHOW;
				break;
			case State.FADE_OUT:
				m_State = State.HIDE;
				gameObject.SetActive (false);
				break;
			}
		}
	}
	
	void UpdateAlpha () {
		for (int i=0; i<m_SpriteRenderers.Length; ++i) {
			Color c = m_SpriteRenderers [i].color;
			c.a = m_Alpha;
			m_SpriteRenderers [i].color = c;
		}
	}
}
