/*
 * Runs the ending screen. When the screen activates, it shows a localized ending message chosen by
 * the current map. The close and share buttons also choose their behaviour by that map number.
 * Only maps 1 and 2 are handled. Any other map leaves the text as set in the scene and makes the
 * close and share buttons do nothing.
 */
#pragma warning disable 0414,0219
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EndingController : SS.Controller {

	[SerializeField]
	TextMeshProUGUI m_Text;

	private string[] endingTexts = {
		"ENDING_TEXT_1",
		"ENDING_TEXT_2"
	};

	public override string SceneName() { return "Ending"; }

	public override void OnShown()
	{
		base.OnShown ();

		SimpleAdmob.HideAdmob ();
	}

	public override void OnActive(SS.Data data)
	{
		//ボスのマップによってエンディングテキストを変える

		switch (Target.Map) {

		// Map 1 takes the first key and map 2 the second. The key is resolved through
		// Localization, so the raw key is never displayed.
		case 1:
			m_Text.text = Localization.Get (endingTexts [0]);
			break;
		case 2:
			m_Text.text = Localization.Get (endingTexts [1]);
			break;
		}
	}

	// [Back]
	// 戻る時
	public override void OnKeyBack() {
			//ステージ一覧ではなくトップページに戻す
			SS.SceneManager.Scene ("Top" , true);
	}

	// [Close]
	// Closeボタン
	public void OnCloseButtonTap() {
		// Map 1 returns to map selection. Map 2 goes to the top screen, as the back key does.
		switch (Target.Map) {
		case 1:
			SS.SceneManager.Scene ("MapSelect" , true );
			break;
		case 2:
			SS.SceneManager.Scene ("Top" , true );
			break;
		}
	}

	public void OnRateButton() {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.bucha");
	}

	public void OnFbButtonTap() {
		switch (Target.Map) {
		case 1:
			// Each share passes a message, a link and a per-map image path built by
			// Const.SharePath. The Twitter handler below mirrors these arguments.
			SimpleSocial.ShareFb ("Defeated the first boss! #bucha #examplestudio", "http://studio.example/games/bucha/", Const.SharePath("map1.png"));
			break;
		case 2:
			SimpleSocial.ShareFb ("Defeated a giant boss! #bucha #examplestudio", "http://studio.example/games/bucha/", Const.SharePath("map2.png"));
			break;		
		}
	}

	public void OnTwButtonTap() {
		switch (Target.Map) {
		case 1:
			SimpleSocial.ShareTw ("Defeated the first boss! #bucha #examplestudio", "http://studio.example/games/bucha/", Const.SharePath("map1.png"));
			break;
		case 2:
			SimpleSocial.ShareTw ("Defeated a giant boss! #bucha #examplestudio", "http://studio.example/games/bucha/", Const.SharePath("map2.png"));
			break;		
		}
	}
}
