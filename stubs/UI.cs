// Stand-in for UnityEngine.UI (Text, Image, Button, RawImage): the values a screen would show, nothing drawn.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public sealed class Text : Graphic
    {
        public string text = "";
    }

    public sealed class Image : Graphic
    {
        float fill = 1f;
        public Sprite sprite;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public sealed class RawImage : Graphic
    {
        public Texture texture;
    }

    public sealed class Button : Behaviour
    {
        public bool interactable = true;
    }
}
