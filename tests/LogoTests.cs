using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LogoTests : GameTest
{
  [Fact]
  public void LogoFadesFlipsAndMovesToTop()
  {
    ValretorLogo logo = null;
    SpriteRenderer shield = null;
    Host.Scene("Top", () => { });
    Host.Scene("Logo", () =>
    {
      var quad = Host.Prefab("Quad");
      quad.AddComponent<MeshRenderer>();
      quad.AddComponent<MeshFilter>();
      shield = new GameObject("Shield").AddComponent<SpriteRenderer>();
      logo = new GameObject("Logo").AddComponent<ValretorLogo>();
      logo.transform.position = new Vector3(5, 1);
      Set(logo, "m_QuadPrefab", quad);
      // Two 400×200 textures and a 2×1 size are given, and the logo is expected to build four
      // quads from them.
      Set(logo, "m_Front", new Texture2D(400, 200));
      Set(logo, "m_Back", new Texture2D(400, 200));
      Set(logo, "m_Shield", shield);
      Set(logo, "m_Size", new Vector2(2, 1));
    });
    SceneManager.LoadScene("Logo");

    Host.Frames(61);
    // The shield has faded out by frame 61, and the ad behaviour instance exists by then.
    Assert.True(shield.color.a < 0.01f);
    Assert.NotNull(SimpleAdmobBehaviour.instance);
    var quads = logo.GetComponentsInChildren<MeshRenderer>(true);
    Assert.Equal(4, quads.Length);
    Assert.Equal(0f, quads[0].transform.rotation.y, 3);
    Assert.Equal(0f, quads[0].transform.localPosition.x, 3);
    Host.Frames(120);
    // A rotation quaternion's y is sin(θ/2), so |y| = 1 means the first quad has turned 180° about
    // Y.
    Assert.Equal(1f, Mathf.Abs(quads[0].transform.rotation.y), 3);
    Assert.Equal(0.5f, quads[2].GetComponent<MeshFilter>().mesh.uv[0].x, 3);
    Assert.Equal("Logo", SceneManager.GetActiveScene().name);
    // The Top scene loads only after more than 181 frames, and within 301.
    Host.Frames(120);
    Assert.Equal("Top", SceneManager.GetActiveScene().name);
  }
}
