using System.Globalization;

/// <summary>
/// Stand-in for the hidden strings: it decodes nothing. LookupString returns the id itself as
/// invariant text, so every label, name and script fragment built from it is that number.
/// </summary>
public static class StringDecoder
{
    public static string LookupString(int id)
    {
        return id.ToString(CultureInfo.InvariantCulture);
    }
}
