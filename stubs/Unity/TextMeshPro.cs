// Stand-in for TextMeshPro's UI label.
using UnityEngine;

namespace TMPro;

public class TextMeshProUGUI : MonoBehaviour
{
    public string text { get; set; }

    public void SetText(string sourceText) => text = sourceText;
}
