/*
 * Runs the game-over screen. Start picks a message, sets up the revive button and plays the
 * attached sound. On boss stages, the first three failures per map show a numbered tutorial text
 * instead of a random taunt, and the revive button is hidden. On other stages, the revive button
 * shows the remaining lives, or a different sprite at zero lives. A finished video ad in
 * ShowUnityAds restores lives to 3 and refreshes the button. Reviving restarts at the stage's save
 * point, with a confirmation popup shown until the player accepts it once.
 */
#pragma warning disable 0414,0219
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Advertisements;
using System;

public class FailedController : SS.Controller {

	[SerializeField]
	TextMeshProUGUI m_TrollText;
	[SerializeField]
	Image m_ReviveButton;
	[SerializeField]
	Image m_Count;
	[SerializeField]
	Sprite m_ReviveButtonSprite;
	[SerializeField]
	Sprite m_RevivePlusButtonSprite;
	[SerializeField]
	Sprite[] m_LifeCountSprite;

	// [Game Over Troll Texts]
	string[] TROLL_TEXTS = {
		"TROLL_TEXT_1",
		"TROLL_TEXT_2",
		"TROLL_TEXT_3",
		"TROLL_TEXT_4",
		"TROLL_TEXT_5",
		"TROLL_TEXT_6",
		"TROLL_TEXT_7",
		"TROLL_TEXT_8",
		"TROLL_TEXT_9",
		"TROLL_TEXT_10",
		"TROLL_TEXT_11",
		"TROLL_TEXT_12",
		"TROLL_TEXT_13",
		"TROLL_TEXT_14",
		"TROLL_TEXT_15"
	};

	void Start() {
		SetText ();

		SetButtons ();

		AudioSource audio = GetComponent<AudioSource> ();
		// Requires an AudioSource with a clip assigned on the same object.
		audio.PlayOneShot (audio.clip);
	}

	void ShowUnityAds() {

		// When no ad is ready, the same failure popup appears as for a failed playback.
		if (Advertisement.IsReady()) {
			ShowOptions showOptions = new ShowOptions();

			showOptions.resultCallback = result => {

				switch (result) {
				case ShowResult.Failed:
					SS.SceneManager.Popup ("Popup", true , new PopupData (Localization.Get ("FAILED_VIDEO_ADS")));
					break;

				case ShowResult.Skipped:
					SS.SceneManager.Popup ("Popup", true, new PopupData (Localization.Get ("SKIPPED_VIDEO_ADS")));
					break;

				case ShowResult.Finished:
					//無料でLPが回復する
					Const.life = 3;
					// Lives are now 3, so SetButtons switches back to the life-count display and
					// shows m_LifeCountSprite[2].
					SetButtons();
					break;

				default:
					break;
				}
			};

			Advertisement.Show (null, showOptions);

		} else {
			SS.SceneManager.Popup ("Popup", true, new PopupData (Localization.Get ("FAILED_VIDEO_ADS")));
		}
	}

	void SetText() {
		bool isTutorial = false;

		if (Const.IsBoss (Target.Map, Target.Level)) { // ボスの場合 チュートリアル表示

			// The counter is kept per map and grows on every boss failure. For example, a third
			// failure on map 2 reads 2, stores 3 and shows BOSS2_TUTORIAL_3. From the fourth
			// failure on, a random taunt is used.
			int bossCount = PlayerPrefs.GetInt ("BOSS_COUNT_" + Target.Map , 0);
			bossCount ++;
			PlayerPrefs.SetInt ("BOSS_COUNT_" + Target.Map, bossCount);

			if (bossCount <= 3) {
				isTutorial = true;

				m_TrollText.text = Localization.Get ("BOSS" + Target.Map + "_TUTORIAL_" + bossCount);
			}
		}

		if (!isTutorial) {
			// Range with int arguments excludes the maximum, so any of the 15 entries can be
			// picked.
			m_TrollText.text = Localization.Get (TROLL_TEXTS [UnityEngine.Random.Range (0, TROLL_TEXTS.Length)]);
		}
	}

	void SetButtons() {

		// ボスの場合、ライフが消費させないように復活ボタンを表示しない

		if (Const.IsBoss (Target.Map, Target.Level)) {
			m_ReviveButton.gameObject.SetActive (false);
		} else {
			m_ReviveButton.gameObject.SetActive (true);

			if (Const.life > 0) { // ライフが0でない場合 ライフを消費して復活
				m_ReviveButton.sprite = m_ReviveButtonSprite;

				m_Count.gameObject.SetActive (true);
				// The index is life minus one, so 3 lives selects index 2. The array needs an
				// entry for every positive life value.
				m_Count.sprite = m_LifeCountSprite [Const.life - 1];
			} else { // ライフが0以下の場合、ビデオ再生して復活
				m_ReviveButton.sprite = m_RevivePlusButtonSprite;

				m_Count.gameObject.SetActive (false);
			}
		}
	}

	// ビデオ視聴を押したときの確認ダイアログ＆処理
	private void OnOkVideoConfirm (SS.Controller controller) {

		// Closes the confirmation popup before reviving.
		SS.SceneManager.Close (false);

		// 一回だけ表示させて以降はビデオ視聴の確認なしで復帰する
		PlayerPrefs.SetInt ("BLUEBIRD_REVIVE_POPUP", 1);

		// Once the flag is stored, later taps in ReviveButtonTap skip the popup and revive
		// directly.
		BlueBirdReviveAtSavePoint ();
	}

	private void BlueBirdReviveAtSavePoint() {
		int savePoint = Const.GetSavePoint (Target.Map, Target.Level); // セーブポイントを取得

		// A save point of 0 means none was reached, so only a notice is shown and the stage is not
		// reset.
		if (savePoint == 0) {
			SS.SceneManager.Popup ("Popup", true, new PopupData(Localization.Get("NOT_REACH_SAVE_POINT")));
		} else {
			// Reloads the stage from the save point carried in StageData, unlike RestartButtonTap,
			// which resets without data.
			SS.SceneManager.Reset (new StageData (savePoint));
		}
	}

	public override string SceneName() { return "Failed"; }

	public override void OnShown()
	{
		base.OnShown ();

		SimpleAdmob.ShowAdmob ();
	}

	// [Back]
	// 戻る時
	public override void OnKeyBack() {

		// The back key opens the same confirmation as the return button.
		SS.SceneManager.Popup ("Confirm", true, null);
	}

	#region [Button Tap]

	public void ReturnButtonTap() {
		SS.SceneManager.Popup ("Confirm", true);
	}

	public void RestartButtonTap() {
		SS.SceneManager.Reset();
	}

	public void ReviveButtonTap() {

		// Until the flag is set, a yes/no popup asks first. Choosing yes runs OnOkVideoConfirm.
		if (PlayerPrefs.GetInt ("BLUEBIRD_REVIVE_POPUP", 0) == 0) {
			// セーブポイントから復帰
			SS.SceneManager.Popup ("Popup", true, new PopupData(Localization.Get("ONLY_ONE_STAR_POPUP"), PopupData.Type.YES_NO, OnOkVideoConfirm));
		} else {
			BlueBirdReviveAtSavePoint ();
		}
	}

	#endregion [Button Tap]
}
