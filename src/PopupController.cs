/*
 * Shows the PopupData text given on activation; Yes runs the data's callback with this controller,
 * else closes the top screen as No does.
 */
using UnityEngine;
using TMPro;

public class PopupController : SS.Controller {

	[SerializeField]
	TextMeshProUGUI m_Text;

	PopupData m_Data;

	public override string SceneName() { return "Popup"; }

	public override void OnActive(SS.Data data)
	{
		m_Data = data as PopupData;
		if (m_Data != null) {
			m_Text.text = m_Data.text;
		}
	}

	public void OnYesButtonTap() {
		if (m_Data != null && m_Data.callback != null) {
			m_Data.callback (this);
		} else {
			SS.SceneManager.Close (true);
		}
	}

	public void OnNoButtonTap() {
		SS.SceneManager.Close (true);
	}
}
