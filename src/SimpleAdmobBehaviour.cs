/*
 * Persistent singleton that initialises the banner in Start. On pause it destroys the banner, and
 * on resume it initialises it again at the saved position.
 */
using UnityEngine;

public class SimpleAdmobBehaviour : MonoBehaviour
{
    public static SimpleAdmobBehaviour instance { get; protected set; }

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        SimpleAdmob.InitAdmob("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX", Debug.isDebugBuild, (int)SimpleAdmob.Position.TOP);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            // Destroy ads banner
            SimpleAdmob.DestroyAdmob();
        }
        else
        {
            // Init ads banner when app is run
            SimpleAdmob.InitAdmob("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX", Debug.isDebugBuild, SimpleAdmob.position);
            // Reapplies the visibility last set through ShowAdmob or HideAdmob, which SimpleAdmob
            // still holds after the banner was destroyed.
            if (SimpleAdmob.visible)
                SimpleAdmob.ShowAdmob();
            else
                SimpleAdmob.HideAdmob();
        }
    }
}
