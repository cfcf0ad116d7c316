// Stand-in for the Unity engine's UI types, written from the game's callers (no engine source). Nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        Material mat;
        public Color color { get; set; } = Color.white;
        public Material material { get => mat ?? (mat = new Material()); set => mat = value; }
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        public float lineSpacing { get; set; } = 1f;
    }

    public class Image : Graphic { }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }
}
