// Stand-ins for Unity's UI components (UnityEngine.UI) and TextMeshPro's text (TMPro): each holds
// the value the game gives it, for the host to show.
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public float fillAmount;
    }

    public class Slider : Component
    {
        public float normalizedValue;
    }

    public class Text : Component
    {
        public string text;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;

        public void SetText(string sourceText) { text = sourceText; }
    }
}
