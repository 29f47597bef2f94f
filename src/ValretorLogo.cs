/*
 * Splits a front and a back texture into a w-by-h grid of quads and plays a logo intro. Each grid
 * cell gets one root holding two quads back to back, so rotating the root half a turn swaps which
 * texture faces the camera. The coroutine fades the shield out, flips every root, fades the shield
 * back in and loads the "Top" scene. Setup must run before Play because CoPlay rotates the roots
 * that Setup stores in parts.
 */
using SS;
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class ValretorLogo : MonoBehaviour
{
    [SerializeField]
    private GameObject m_QuadPrefab;

    [SerializeField]
    private Texture2D m_Front;

    [SerializeField]
    private Texture2D m_Back;

    [SerializeField]
    private SpriteRenderer m_Shield;

    [SerializeField]
    private Vector2 m_Size;
    
    private int w, h;
    private GameObject[] parts;

    private void Start()
    {
        SimpleAdmob.Init();
        Setup();
        Play();
    }

    private void Setup()
    {
        w = (int)m_Size.x;
        h = (int)m_Size.y;
        parts = new GameObject[w * h];
        for (int i = 0; i < h; i++)
        {
            for (int j = 0; j < w; j++)
            {
                MakeParts(i, j, m_Front, 0f);
                MakeParts(i, j, m_Back, 180f);
            }
        }
    }

    private void Play()
    {
        StartCoroutine(CoPlay());
    }

    private IEnumerator CoPlay()
    {
        m_Shield.DOFade(0f, 1f);

        yield return new WaitForSeconds(2f);

        Vector3 end = new Vector3(0f, 180f, 0f);
        // All tweens start in the same frame, so the loop order adds no stagger. Each root turns
        // from 0 to 180, which brings the back quad (already at 180) round to face forward.
        for (int i = parts.Length - 1; i >= 0; i--)
        {
            parts[i].transform.DORotate(end, 1f).SetEase(Ease.InOutBounce);
        }

        yield return new WaitForSeconds(2f);

        m_Shield.DOFade(1f, 1f);

        yield return new WaitForSeconds(1f);

        SceneManager.Scene("Top", true);
    }

    private void MakeParts(int i, int j, Texture2D tex, float eulerY)
    {
        int x = Mathf.RoundToInt((float)tex.width / w);
        int y = Mathf.RoundToInt((float)tex.height / h);
        // Centres each cell on the texture's middle. For width 400 and w = 4, x = 100, so column 0
        // sits at 0 - 200 + 50 = -150.
        Vector3 pos = new Vector3(
            j * x - tex.width / 2 + x / 2,
            i * y - tex.height / 2 + y / 2,
            0f
        );
        // Row-major index. With w = 4, row 1, column 2 gives 6. The front call creates the root,
        // and the back call reuses it so both quads share one pivot.
        int id = i * w + j;
        if (parts[id] == null)
        {
            GameObject root = new GameObject(id.ToString());
            root.transform.SetParent(transform);
            root.transform.localPosition = pos;
            parts[id] = root;
        }
        GameObject quad = Instantiate(m_QuadPrefab, parts[id].transform.position, parts[id].transform.rotation);
        quad.transform.SetParent(parts[id].transform, true);
        quad.transform.localScale = new Vector3(x, y, 1f);
        quad.transform.localEulerAngles = new Vector3(0f, eulerY, 0f);
        // Accessing .material gives each renderer its own material instance, so setting the
        // texture here does not change the other quads.
        quad.GetComponent<MeshRenderer>().material.mainTexture = tex;
        // Maps this cell's slice of the texture. The corner order (bottom-left, top-right,
        // bottom-right, top-left) relies on the prefab mesh listing its vertices in that order.
        float u = (float)j / w;
        float v = (float)i / h;
        float ux = 1f / w;
        float vy = 1f / h;
        Vector2[] uv = new Vector2[]
        {
            new Vector2(u, v), new Vector2(u + ux, v + vy),
            new Vector2(u + ux, v), new Vector2(u, v + vy)
        };
        quad.GetComponent<MeshFilter>().mesh.uv = uv;
    }
}
