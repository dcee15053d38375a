// Stand-in for TextMesh Pro's text components (TMPro): TMP_Text with its UI and world-space forms.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField]
        private string m_text = string.Empty;

        public virtual string text
        {
            get { return m_text; }
            set
            {
                string next = value ?? string.Empty;
                if (m_text != next)
                {
                    m_text = next;
                    SetVerticesDirty();
                }
            }
        }

        /// <summary>Opacity of the text colour.</summary>
        public float alpha
        {
            get { return color.a; }
            set
            {
                Color c = color;
                c.a = value;
                color = c;
            }
        }
    }

    /// <summary>Text drawn on a UI canvas.</summary>
    public class TextMeshProUGUI : TMP_Text
    {
    }

    /// <summary>Text drawn in the world.</summary>
    public class TextMeshPro : TMP_Text
    {
    }
}
