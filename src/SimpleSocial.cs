/*
 * Forwards share requests carrying text, a URL and an image path to static methods of a Java
 * class. The class handle is created once, in the static constructor.
 */
using UnityEngine;

public class SimpleSocial
{
    static AndroidJavaClass s_AndroidSimpleSocial;

    static SimpleSocial()
    {
        s_AndroidSimpleSocial = new AndroidJavaClass("com.evbetro.SimpleSocial");
    }

    public static void ShareTw(string text, string url, string imagePath) {
        s_AndroidSimpleSocial.CallStatic("shareTw", text, url, imagePath);
    }

    public static void ShareFb(string text, string url, string imagePath) {
        s_AndroidSimpleSocial.CallStatic("shareFb", text, url, imagePath);
    }

}
