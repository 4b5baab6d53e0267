/*
 * Loads the UI string table from Language/UIString once, when the singleton is made, and looks
 * texts up by string ID.
 */
using LitJson;
using UnityEngine;

public class LanguageSystem
{
    public static readonly LanguageSystem Instance = new LanguageSystem();

    public UIStringTable IDTable = new UIStringTable();
}

public class UIStringTable
{
    private JsonData m_strings = JsonMapper.ToObject(Resources.Load<TextAsset>("Language/UIString").text);

    public string GetUIString(string id)
    {
        return m_strings[id].ToString();
    }
}
