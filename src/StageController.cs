using UnityEngine;

public class StageController : SS.Controller {

	public static StageController instance { get; protected set; }

	[SerializeField]
	Transform[] m_SavePoints = new Transform[0];

	public bool controllable { get; set; }

	Clown m_Clown;

	void Awake()
	{
		instance = this;
		controllable = true;
	}

	void Start()
	{
		m_Clown = FindObjectOfType<Clown> ();
	}

	// Records the highest save point whose x the clown has reached.
	void Update()
	{
		if (!controllable) return;
		for (int n = m_SavePoints.Length; n > Const.GetSavePoint (Target.Map, Target.Level); n--) {
			if (m_Clown.transform.position.x >= m_SavePoints [n - 1].position.x) {
				Const.SetSavePoint (Target.Map, Target.Level, n);
				break;
			}
		}
	}

	public override string SceneName() { return Const.GetStageName (Target.Map, Target.Level); }

	public override void OnActive(SS.Data data)
	{
		// Save point N > 0 puts the clown at the N-th of m_SavePoints.
		StageData stageData = data as StageData;
		// Opened without StageData (from its button, or by Restart), the stage starts with none reached.
		Const.SetSavePoint (Target.Map, Target.Level, stageData != null ? stageData.savePoint : 0);
		if (stageData != null && stageData.savePoint > 0) {
			FindObjectOfType<Clown> ().transform.position = m_SavePoints [stageData.savePoint - 1].position;
		}
	}
}
