// Plain stand-ins for Unity UI (UnityEngine.UI), TextMeshPro (TMPro), Unity Ads
// (UnityEngine.Advertisements: no ad network here, so no ad is ever ready) and the Android Java
// bridge (no Java VM here: a call writes the class, method and arguments to standard output).
using System;

namespace UnityEngine
{
  public class AndroidJavaClass
  {
    readonly string m_ClassName;
    public AndroidJavaClass(string className) { m_ClassName = className; }

    public void CallStatic(string methodName, params object[] args)
    {
      Console.WriteLine(m_ClassName + "." + methodName + "(" + string.Join(", ", args) + ")");
    }
  }
}

namespace UnityEngine.UI
{
  public class Image : MonoBehaviour
  {
    public Sprite sprite { get; set; }
    public Color color { get; set; } = Color.white;
  }

  public class Button : MonoBehaviour
  {
    public bool interactable { get; set; } = true;
  }
}

namespace TMPro
{
  public class TextMeshProFont : UnityEngine.Object { }

  public enum FontStyles { Normal = 0, Bold = 1, Italic = 2 }

  public class TextMeshProUGUI : UnityEngine.MonoBehaviour
  {
    public string text { get; set; }
  }
}

namespace UnityEngine.Advertisements
{
  public enum ShowResult { Failed, Skipped, Finished }

  public class ShowOptions
  {
    public Action<ShowResult> resultCallback { get; set; }
  }

  public static class Advertisement
  {
    public static bool IsReady() { return false; }

    public static void Show(string placementId, ShowOptions showOptions)
    {
      if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(ShowResult.Failed);
    }
  }
}
