// Stand-in for TextMeshPro (TMPro): text components that keep their text; nothing is rendered.
using UnityEngine;

namespace TMPro
{
    /// <summary>
    /// Plain MonoBehaviour here; TextMeshPro's TMP_Text is an abstract MaskableGraphic.
    /// </summary>
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
        public void SetText(string sourceText) => text = sourceText;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
