/*
 * Data asset holding a title, icon and text sections; warning 649 is turned off because
 * serialization fills these fields.
 */
using UnityEngine;

#pragma warning disable 649
public class Readme : ScriptableObject
{
    public Texture2D icon;
    public string title;
    public Section[] sections;
    public bool loadedLayout;

    [System.Serializable]
    public class Section
    {
        public string heading, text, linkText, url;
    }
}
#pragma warning restore 649
