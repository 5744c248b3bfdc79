using System;

/// <summary>
/// A localisation key whose value is the text in the current language.
/// </summary>
[Serializable]
public class LocalisedString
{
    public string key;
    public string value => LocalisationSystem.GetTxt(key);
}
