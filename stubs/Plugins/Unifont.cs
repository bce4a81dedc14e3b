// Stands in for Unifont, the icon-font asset's lookup from an icon name to its glyph, called by
// its demo script DemoCode. The asset's table of names is not available, so the table starts
// empty: whoever has a font's names adds them to Unifont.glyphes; an unknown name gives "".
using System.Collections.Generic;

public static class Unifont
{
    public static readonly Dictionary<string, string> glyphes = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);

    public static string FindByName(string name)
    {
        string glyphe;
        if (name != null && glyphes.TryGetValue(name.Trim(), out glyphe))
        {
            return glyphe;
        }
        return "";
    }
}
