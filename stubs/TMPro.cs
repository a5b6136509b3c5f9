// Stand-in for TextMesh Pro: a text component that keeps the text that the scripts give it.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }
}
