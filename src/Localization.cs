/*
 * Loads a key=value text resource into a static dictionary the first time the class is used, and
 * creates a LocalizationSupport object from a prefab that persists across scenes. Get then returns
 * the text for a key, or logs the key and returns an empty string when it is absent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Localization
{
    public const string DATA_PATH = "Localization/vietnamese";

    static Dictionary<string, string> m_DictData;
    static LocalizationSupport m_Support;

    static Localization()
    {
        m_DictData = new Dictionary<string, string>();

        TextAsset textAsset = Resources.Load<TextAsset>(DATA_PATH);
        // If the resource is missing, the dictionary stays empty and no support object is created,
        // so support returns null.
        if(textAsset == null) {
            return;
        }

        string[] separators = { "\n" };

        string[] lines = textAsset.text.Split(separators, System.StringSplitOptions.None);
        for(int i=0; i<lines.Length; ++ i) {
            if(lines[i] == null) {
                continue;
            }

            // Lines without exactly one '=' are skipped, including blank lines and values that
            // contain '='. Trim also strips the carriage return left on each line of files with
            // CRLF line endings.
            string[] data = lines[i].Split(new char[] { '=' });
            if(data != null && data.Length == 2) {
                // A repeated key keeps its last value.
                m_DictData[data[0].Trim()] = data[1].Trim();
            }

        }
        if(m_Support == null) {
            GameObject obj = Object.Instantiate(Resources.Load("LocalizationSupport")) as GameObject;
            m_Support = obj.GetComponent<LocalizationSupport>();
        }


        textAsset = null;
        Resources.UnloadUnusedAssets();
    }

    public static LocalizationSupport support {
        get { return m_Support;  }
    }

    public static string Get(string key)
    {
        if (m_DictData.ContainsKey(key))
            return m_DictData[key];

        Debug.Log("Not found key: " + key);

        return string.Empty;
    }
}
