// Stand-in for the EasyFontTextMesh text component (a MonoBehaviour that draws text as a mesh): it keeps
// the text, size, colours and sorting order the scripts set, to be read back; nothing is drawn.
// Only the members the scripts call.
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
    [SerializeField] string text = "";
    [SerializeField] float size = 1f;
    [SerializeField] Color outlineColor = Color.black;
    [SerializeField] Color fontColorTop = Color.white;
    [SerializeField] int sortingLayerOrder;

    public string Text { get { return text; } set { text = value; } }
    public float Size { get { return size; } set { size = value; } }
    public Color OutlineColor { get { return outlineColor; } set { outlineColor = value; } }
    public Color FontColorTop { get { return fontColorTop; } set { fontColorTop = value; } }
    public int SortingLayerOrder { get { return sortingLayerOrder; } set { sortingLayerOrder = value; } }

    /// <summary>Rebuilds the mesh from the properties; there is no mesh here, the properties are the text.</summary>
    public void RefreshMesh(bool updateTexCoords, bool updateColor) { }
}
