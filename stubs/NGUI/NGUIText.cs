// Stand-in for NGUI's NGUIText: StripSymbols removes NGUI markup ([ff0000], [-], [b], [url=...] ...) from text.
using System;
using System.Text;

public static class NGUIText
{
    static readonly string[] tags = { "-", "b", "/b", "i", "/i", "u", "/u", "s", "/s", "sub", "/sub", "sup", "/sup", "c", "/c", "/url" };

    public static string StripSymbols(string text)
    {
        if (text == null) return null;
        var result = new StringBuilder(text.Length);
        int i = 0;
        while (i < text.Length)
        {
            int length = text[i] == '[' ? SymbolLength(text, i) : 0;
            if (length > 0)
            {
                i += length;
            }
            else
            {
                result.Append(text[i]);
                i++;
            }
        }
        return result.ToString();
    }

    static int SymbolLength(string text, int start)
    {
        int end = text.IndexOf(']', start + 1);
        if (end < 0) return 0;
        string inner = text.Substring(start + 1, end - start - 1);
        bool symbol = Array.IndexOf(tags, inner) >= 0 || inner.StartsWith("url=", StringComparison.Ordinal)
            || ((inner.Length == 6 || inner.Length == 8) && IsHex(inner));
        return symbol ? end - start + 1 : 0;
    }

    static bool IsHex(string s)
    {
        foreach (char c in s)
            if (!Uri.IsHexDigit(c)) return false;
        return true;
    }
}
