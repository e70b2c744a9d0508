// Stand-in for TextMesh Pro's text types (TMPro namespace), written for this project's tests. It is
// not TextMesh Pro's code and lays out nothing: it holds the text settings the plugin writes.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject
    {
        public int atlasWidth;
        public int atlasHeight;

        // Default material of the font.
        public Material material;
    }

    public enum HorizontalAlignmentOptions
    {
        Left = 1,
        Center = 2,
        Right = 4,
        Justified = 8,
        Flush = 16,
        Geometry = 32
    }

    public enum VerticalAlignmentOptions
    {
        Top = 256,
        Middle = 512,
        Bottom = 1024,
        Baseline = 2048,
        Geometry = 4096,
        Capline = 8192
    }

    // Each value is a vertical option plus a horizontal option.
    public enum TextAlignmentOptions
    {
        TopLeft = 257,
        Top = 258,
        TopRight = 260,
        TopJustified = 264,
        Left = 513,
        Center = 514,
        Right = 516,
        Justified = 520,
        BottomLeft = 1025,
        Bottom = 1026,
        BottomRight = 1028,
        BottomJustified = 1032
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField]
        private string m_text = "";

        [SerializeField]
        private TMP_FontAsset m_fontAsset;

        [SerializeField]
        private Material m_sharedMaterial;

        [SerializeField]
        private float m_fontSize = 36f;

        [SerializeField]
        private float m_characterSpacing;

        [SerializeField]
        private float m_wordSpacing;

        [SerializeField]
        private Color32 m_outlineColor = new Color32(0, 0, 0, 255);

        [SerializeField]
        private float m_outlineWidth;

        [SerializeField]
        private TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        // Setting a font also takes the font's material, as TextMesh Pro does.
        public TMP_FontAsset font
        {
            get { return m_fontAsset; }
            set
            {
                m_fontAsset = value;
                if (value != null && value.material != null)
                {
                    m_sharedMaterial = value.material;
                }
            }
        }

        public virtual Material fontMaterial
        {
            get { return m_sharedMaterial; }
            set { m_sharedMaterial = value; }
        }

        public virtual Material fontSharedMaterial
        {
            get { return m_sharedMaterial; }
            set { m_sharedMaterial = value; }
        }

        public float fontSize
        {
            get { return m_fontSize; }
            set { m_fontSize = value; }
        }

        public float characterSpacing
        {
            get { return m_characterSpacing; }
            set { m_characterSpacing = value; }
        }

        public float wordSpacing
        {
            get { return m_wordSpacing; }
            set { m_wordSpacing = value; }
        }

        public Color32 outlineColor
        {
            get { return m_outlineColor; }
            set { m_outlineColor = value; }
        }

        public float outlineWidth
        {
            get { return m_outlineWidth; }
            set { m_outlineWidth = value; }
        }

        public TextAlignmentOptions alignment
        {
            get { return m_textAlignment; }
            set { m_textAlignment = value; }
        }

        // The horizontal part of alignment.
        public HorizontalAlignmentOptions horizontalAlignment
        {
            get { return (HorizontalAlignmentOptions)((int)m_textAlignment & 0xFF); }
            set { m_textAlignment = (TextAlignmentOptions)(((int)m_textAlignment & ~0xFF) | (int)value); }
        }

        // The vertical part of alignment.
        public VerticalAlignmentOptions verticalAlignment
        {
            get { return (VerticalAlignmentOptions)((int)m_textAlignment & ~0xFF); }
            set { m_textAlignment = (TextAlignmentOptions)(((int)m_textAlignment & 0xFF) | (int)value); }
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
