// Stand-in for TextMesh Pro (TMPro): the text, dropdown, font asset and sub-mesh members that the
// scripts use. Nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
    }

    public class TMP_Dropdown : Behaviour
    {
        public int value;
    }

    public class TMP_FontAsset : ScriptableObject { }

    public class TMP_SubMeshUI : Behaviour
    {
        public TMP_FontAsset fontAsset;
        /// <summary>Marks the sub-mesh to be drawn again; there is no renderer here.</summary>
        public void SetAllDirty() { }
    }
}
