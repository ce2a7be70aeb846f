using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Texts of the system's language from Resources/Lang/&lt;language&gt;.json, or English where there is none.
/// </summary>
public class LangManager
{
    Dictionary<string, string> texts;

    public LangManager()
    {
        TextAsset table = Resources.Load<TextAsset>("Lang/" + Application.systemLanguage) ?? Resources.Load<TextAsset>("Lang/English");
        texts = JsonConvert.DeserializeObject<Dictionary<string, string>>(table.text);
    }

    public string GetTranslation(string key)
    {
        return texts[key];
    }
}
