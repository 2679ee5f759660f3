using System.Globalization;

/// <summary>
/// Placeholder for the hidden strings: the text behind each id is not part of this source, so
/// every id comes back as its own invariant text and keys stay distinct.
/// </summary>
internal static class StringLookup
{
    internal static string gx(int id)
    {
        return id.ToString(CultureInfo.InvariantCulture);
    }

    internal static string Get(int id)
    {
        return gx(id);
    }

    internal static string GetString(int id)
    {
        return gx(id);
    }
}
