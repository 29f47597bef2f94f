/*
 * Static wrapper that forwards banner-ad commands to a Java class through AndroidJavaClass. It
 * records the last requested position and visibility so that SimpleAdmobBehaviour can restore the
 * banner when the app resumes. Init must be called to create that behaviour, whose Start calls
 * InitAdmob.
 */
using UnityEngine;

public class SimpleAdmob
{
    public enum Position : int
    {
        TOP = 0,
        BOTTOM = 1
    }

    static AndroidJavaClass s_AndroidSimpleAdmob;

    /// <summary>
    /// These values are kept only on the C# side, and DestroyAdmob leaves them unchanged so they
    /// survive a pause.
    /// </summary>
    public static bool visible { get; protected set; }
    public static int position { get; protected set; }

    static SimpleAdmob()
    {
        s_AndroidSimpleAdmob = new AndroidJavaClass("com.evbetro.SimpleAdmob");       
    }

    /// <summary>
    /// The behaviour is added only when no instance exists yet, so repeated calls create no second
    /// object.
    /// </summary>
    public static void Init()
    {
        // Create singleton
        if (SimpleAdmobBehaviour.instance == null)
        {
            GameObject simpleAdmob = new GameObject("SimpleAdmob");
            simpleAdmob.AddComponent<SimpleAdmobBehaviour>();
        }
    }

    public static void InitAdmob(string adUnitId, bool isTest = false, int position = (int)Position.TOP)
    {
        SimpleAdmob.position = position;
        s_AndroidSimpleAdmob.CallStatic("initAdmob", adUnitId, isTest, position);
    }

    public static void ShowAdmob()
    {
        visible = true;
        s_AndroidSimpleAdmob.CallStatic("showAdmob");
    }

    public static void HideAdmob()
    {
        visible = false;
        s_AndroidSimpleAdmob.CallStatic("hideAdmob");
    }

    public static void DestroyAdmob()
    {
        s_AndroidSimpleAdmob.CallStatic("destroyAdmob");
    }

    public static void SetPosition(Position pos)
    {
        int p = (int)pos;
        SimpleAdmob.position = p;
        s_AndroidSimpleAdmob.CallStatic("setPosition", p);
    }
}
