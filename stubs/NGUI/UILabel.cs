// Stand-in for NGUI's UILabel: holds text and colour; draws nothing.
public class UILabel : UIWidget
{
    public string text = "";
}
