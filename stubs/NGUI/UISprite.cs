// Stand-in for NGUI's UISprite: holds the sprite name, fill amount, colour and alpha; draws nothing.
public class UISprite : UIWidget
{
    public string spriteName;
    public float fillAmount = 1f;
}
