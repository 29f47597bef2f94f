/*
 * Holds font, spacing and style arrays set in the inspector and exposes element 1 of each for
 * styling text. Awake keeps the object alive across scene loads.
 */
using UnityEngine;
using TMPro;

public class LocalizationSupport : MonoBehaviour
{
    [SerializeField]
    private TMPro.TextMeshProFont[] m_Fonts;

    [SerializeField]
    private float[] m_CharacterSpacings;

    [SerializeField]
    private float[] m_LineSpacings;

    [SerializeField]
    private TMPro.FontStyles[] m_FontStyles;

    public TMPro.TextMeshProFont font {
        get { return m_Fonts[1];  }
    }
    public float characterSpacing {
        get { return m_CharacterSpacings[1]; }
    }
    public float lineSpacing {
        get { return m_LineSpacings[1]; }
    }
    public TMPro.FontStyles fontStyle {
        get { return m_FontStyles[1];  }
    }


	void Awake ()
    {
        DontDestroyOnLoad(gameObject);
	}
}
