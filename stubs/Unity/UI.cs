// Stand-in for Unity's UI components.
using UnityEngine.Events;

namespace UnityEngine.UI;

public class Button : MonoBehaviour
{
    public class ButtonClickedEvent : UnityEvent;

    public ButtonClickedEvent onClick { get; set; } = new();
}

public class Image : MonoBehaviour
{
    public Sprite sprite { get; set; }
}
