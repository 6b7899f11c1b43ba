/*
 * Does whole-number arithmetic and comparison on decimal strings. Each operand is parsed into a
 * BigInteger, and results are printed with the invariant culture, so values never overflow and any
 * leading zeros or "+" are dropped.
 */
using System.Globalization;
using System.Numerics;

/// <summary>
/// Coins and prices are whole decimal strings that can outgrow ulong; a result below zero keeps its "-".
/// </summary>
public static class StringMath
{
    static BigInteger Parse(string a)
    {
        // Only a leading sign is accepted, so spaces, separators or a decimal point throw
        // FormatException. Through clearZeros, "007" becomes "7" and "-0" becomes "0".
        return BigInteger.Parse(a, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
    }

    public static string clearZeros(string a)
    {
        return Parse(a).ToString(CultureInfo.InvariantCulture);
    }

    public static string Add(string a, string b)
    {
        return (Parse(a) + Parse(b)).ToString(CultureInfo.InvariantCulture);
    }

    public static string Sub(string a, string b)
    {
        return (Parse(a) - Parse(b)).ToString(CultureInfo.InvariantCulture);
    }

    public static string Mult(string a, string b)
    {
        return (Parse(a) * Parse(b)).ToString(CultureInfo.InvariantCulture);
    }

    public static bool isBigger(string a, string b)
    {
        return Parse(a) > Parse(b);
    }

    public static bool isBiggerEqual(string a, string b)
    {
        return Parse(a) >= Parse(b);
    }

    public static bool isZero(string a)
    {
        return Parse(a).IsZero;
    }
}
