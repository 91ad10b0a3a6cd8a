// Stand-in for the Galralin framework (the maker's, not served): its string extensions.
namespace System;

public static class GalralinStringExtensions
{
    public static bool IsNullOrEmpty(this string str) => string.IsNullOrEmpty(str);
}
