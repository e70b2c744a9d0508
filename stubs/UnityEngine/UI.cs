// Stand-in for Unity's UI graphics (UnityEngine.UI), TextMesh Pro's text (TMPro) and navigation
// (UnityEngine.AI), written for this project. Nothing is drawn: the types hold their settings.
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }
}

// The plugin has "using UnityEngine.AI;", so the namespace must exist.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
    }
}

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
        Right = 4
    }

    public abstract class TMP_Text : Graphic
    {
        [SerializeField]
        private TMP_FontAsset m_fontAsset;

        public string text = "";
        public Material fontMaterial;
        public float fontSize = 36f;
        public float characterSpacing;
        public float wordSpacing;
        public Color32 outlineColor = new Color32(0, 0, 0, 255);
        public float outlineWidth;
        public HorizontalAlignmentOptions horizontalAlignment = HorizontalAlignmentOptions.Left;

        // Setting a font also takes the font's material, as TextMesh Pro does.
        public TMP_FontAsset font
        {
            get { return m_fontAsset; }
            set
            {
                m_fontAsset = value;
                if (value != null && value.material != null)
                {
                    fontMaterial = value.material;
                }
            }
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
