/*
 * Draws one stage tile in a level-select view (number, boss marker, stars, background, lock state)
 * from progress read through Const. Set assigns map and level and redraws, and OnEnable redraws
 * again when both are nonzero. LoadStage stores the stage in Target and opens its scene.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class StageButton : MonoBehaviour
{
    public int map;
    public int level;

    [SerializeField] Image m_Background;
    [SerializeField] Image[] m_Stars;
    [SerializeField] TextMeshProUGUI m_LevelText;
    [SerializeField] GameObject m_LockIcon;
    [SerializeField] Sprite m_LockBack;
    [SerializeField] Sprite[] m_UnlockBack;
    [SerializeField] Sprite m_LockStar;
    [SerializeField] Sprite m_UnlockStar;
    [SerializeField] GameObject m_Boss;
    Button m_Button;

    void Awake()
    {
        m_Button = GetComponent<Button>();
    }

    void OnEnable()
    {
        // Zero means unassigned; Refresh with map 0 would index the arrays at map - 1 = -1.
        if (map != 0 && level != 0)
        {
            Refresh();
        }
    }

    void Refresh()
    {
        var previousStage = Const.PreviousStage(map, level);
        // A stage is unlocked when it has no valid previous stage or that stage has at least one
        // star.
        var isUnlocked = !previousStage.valid || Const.GetStars(previousStage.map, previousStage.level) > 0;
        var stars = Const.GetStars(map, level);

        m_LevelText.text = level.ToString();

        // The boss marker shows only when level equals the map's entry, with maps counted from 1.
        m_Boss.SetActive(level == Const.MAX_LEVEL_MAPS[map - 1]);

        if (isUnlocked)
        {
            for (var i = 0; i < m_Stars.Length; i++)
            {
                m_Stars[i].gameObject.SetActive(true);
                // For example, stars = 2 with three images gives lit, lit, unlit.
                m_Stars[i].sprite = i < stars ? m_UnlockStar : m_LockStar;
            }

            m_Background.sprite = m_UnlockBack[map - 1];
            m_LockIcon.SetActive(false);
            m_Button.interactable = true;
        }
        else
        {
            for (var i = 0; i < m_Stars.Length; i++)
            {
                m_Stars[i].gameObject.SetActive(true);
                m_Stars[i].sprite = m_LockStar;
            }

            m_Background.sprite = m_LockBack;
            m_LockIcon.SetActive(true);
            m_Button.interactable = false;
        }
    }

    public void Set(int map, int level)
    {
        this.map = map;
        this.level = level;
        Refresh();
    }

    public void LoadStage()
    {
        Const.life = 0;
        Target.Map = map;
        Target.Level = level;
        SS.SceneManager.Scene(Const.GetStageName(map, level), true, null);
    }
}
