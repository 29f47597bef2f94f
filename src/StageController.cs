using UnityEngine;

public class StageController : SS.Controller {

	public static StageController instance { get; protected set; }

	[SerializeField]
	Transform[] m_SavePoints;

	public bool controllable { get; set; }

	void Awake()
	{
		instance = this;
		controllable = true;
	}

	public override string SceneName() { return Const.GetStageName (Target.Map, Target.Level); }

	public override void OnActive(SS.Data data)
	{
		// Save point N > 0 puts the clown at the N-th of m_SavePoints.
		StageData stageData = data as StageData;
		if (stageData != null && stageData.savePoint > 0) {
			FindObjectOfType<Clown> ().transform.position = m_SavePoints [stageData.savePoint - 1].position;
		}
	}
}
