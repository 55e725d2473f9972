// Stand-in for TextMesh Pro's UI text: written from the scripts' calls.
using UnityEngine;

namespace TMPro
{
    /// <summary>
    /// UI text; shown when enabled on an active object.
    /// </summary>
    public class TextMeshProUGUI : MonoBehaviour
    {
        [SerializeField] private string m_text = "";
        public string text { get => m_text; set => m_text = value ?? ""; }

        public void SetText(string sourceText)
        {
            text = sourceText;
        }
    }
}
