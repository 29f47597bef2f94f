/*
 * Manages the map selection screen. It loads one additive background scene per map and builds a
 * stage button for every level of every map on first activation. It also cross-fades the
 * backgrounds as the horizontal scroll snap changes page. Backgrounds are reached through
 * MapSelectBack.list, keyed by page index. The index starts at 0, which matches the background
 * that is visible at first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public class MapSelectController : SS.Controller {

	[SerializeField]
	Transform[] m_Maps;
	[SerializeField]
	GameObject m_StageButtonPrefab;
	[SerializeField]
	HorizontalScrollSnap m_HorizontalScrollSnap;

	bool m_Inited;
	int m_CurrentMapIndex;

	void Awake()
	{
		// 追加ロード
		for (int m = 1; m <= Const.MAX_LEVEL_MAPS.Length; m++) {
			// Scene names are numbered from 1, one per entry of MAX_LEVEL_MAPS. For example, two
			// maps load MapSelectBackMap1 and MapSelectBackMap2.
			SceneManager.LoadSceneAsync ("MapSelectBackMap" + m , LoadSceneMode.Additive);
		}
	}

	void OnEnable()
	{
		if (m_HorizontalScrollSnap != null) {
			// Subscribing here and unsubscribing in OnDisable keeps a single handler attached
			// across enable cycles.
			m_HorizontalScrollSnap.onPageChanged += OnMapChanged;
		}
	}

	void OnDisable()
	{
		if (m_HorizontalScrollSnap != null) {
			m_HorizontalScrollSnap.onPageChanged -= OnMapChanged;
		}
	}

	void OnMapChanged(int mapIndex)
	{
		if (mapIndex != m_CurrentMapIndex) {
			// Both indices must already be registered by loaded backgrounds, or the dictionary
			// lookup throws.
			MapSelectBack.list[m_CurrentMapIndex].FadeOut ();
			MapSelectBack.list[mapIndex].FadeIn ();

			m_CurrentMapIndex = mapIndex;
		}
	}

	void Update()
	{
		// デバッグ
		// スター全てリセット
		if (Input.GetKeyDown ("r")) {
			// Debug keys: r deletes every saved preference and returns to the top screen, and u
			// gives 3 stars on every level of every map.
			PlayerPrefs.DeleteAll ();
			SS.SceneManager.Scene ("Top");
		}
		// デバッグ
		// スター全てゲット
		if (Input.GetKeyDown ("u")) {
			for (int m = 0; m < Const.MAX_LEVEL_MAPS.Length; m++) {
				for (int level = 1; level <= Const.MAX_LEVEL_MAPS [m]; level++) {

					int map = m + 1;

					Const.SetStars (map, level, 3);
				}
			}

			SS.SceneManager.Scene ("Top");
		}
	}

	#region [SS.Controller]

	public override string SceneName() { return "MapSelect"; }

	public override void OnKeyBack() {
		BackButtonTap ();
	}

	public override void OnActive(SS.Data data)
	{
		// Buttons are created only once, and later activations reuse them.
		if (!m_Inited) {
			m_Inited = true;

			for (int m = 0; m < Const.MAX_LEVEL_MAPS.Length; m++) {
				for (int level = 1; level <= Const.MAX_LEVEL_MAPS [m]; level++) {

					// Arrays are 0-based while map numbers start at 1, so m_Maps[0] holds map 1's
					// buttons.
					int map = m + 1;

					GameObject stageButton = Instantiate (m_StageButtonPrefab);
					stageButton.name = Const.GetStageName (map, level);
					stageButton.transform.SetParent (m_Maps [m]);
					// SetParent keeps the world scale by default, so the local scale is reset to
					// one under the new parent.
					stageButton.transform.localScale = Vector3.one;

					StageButton stageButtonComponent = stageButton.GetComponent<StageButton> ();
					stageButtonComponent.Set (map, level);
				}
			}
		}
	}

	public override void OnShown()
	{
		base.OnShown ();

		// 画面の下1/3の領域にバナーがくる
		SimpleAdmob.SetPosition (SimpleAdmob.Position.BOTTOM);

		// Range(0, 2) returns 0 or 1, so the banner is shown on about half of visits.
		if (UnityEngine.Random.Range (0, 2) == 0) {
			SimpleAdmob.ShowAdmob ();
		} else {
			SimpleAdmob.HideAdmob ();
		}
	}

	#endregion [SS.Controller]

	#region [Button Tap Methods]

	// ホーム画面
	public void BackButtonTap()
	{
		SimpleAdmob.HideAdmob ();
		SS.SceneManager.Scene ("Top");
	}

	#endregion [Button Tap Methods]
}
