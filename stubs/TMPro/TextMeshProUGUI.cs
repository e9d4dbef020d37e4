// Stand-in for TextMesh Pro's UI text component: the text, its face and outline colours, outline width and visible character count.
using System;
using System.Globalization;
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text { get; set; } = "";
        public Color32 faceColor { get; set; } = new Color32(255, 255, 255, 255);
        public Color32 outlineColor { get; set; } = new Color32(0, 0, 0, 255);
        public float outlineWidth { get; set; }
        public int maxVisibleCharacters { get; set; } = 99999;

        // The text, with a {0} in it replaced by the number.
        public void SetText(string text, float number)
        {
            this.text = text.Replace("{0}", number.ToString(CultureInfo.InvariantCulture));
        }
    }
}
