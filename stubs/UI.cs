// Stand-in for Unity's UI: texts, images and buttons hold their values; nothing is drawn.
namespace UnityEngine.UI;
public class Text : Behaviour {
    public string text = "";
    public Font font;
}

public class Image : Behaviour {
    public Sprite sprite;
    public Color color = Color.white;
}

public class Button : Behaviour { }
