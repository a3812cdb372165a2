// Stand-in: TextMesh Pro's TMPro namespace (TextMeshPro and TextAlignmentOptions); text is kept, not drawn.
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        Center = 0x202,
    }

    public class TextMeshPro : Graphic
    {
        public string text { get; set; } = "";
        public float fontSize { get; set; } = 36;
        public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.Center;
    }
}
