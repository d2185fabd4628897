/*
 * Decimal helpers that multiply any number of factors, or divide one value by another, and then
 * round the result through the Retain2Fix or Retain4Fix extensions.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Common.Utils;

public static class MathUtil
{
    public static decimal Multiply2Fix(params decimal[] items)
    {
        decimal div = decimal.One;
        foreach (decimal i in items)
        {
            div *= i;
        }
        return div.Retain2Fix();
    }

    public static decimal Multiply4Fix(params decimal[] items)
    {
        decimal div = decimal.One;
        foreach (decimal i in items)
        {
            div *= i;
        }
        return div.Retain4Fix();
    }

    public static decimal Divide4Fix(decimal divisor, decimal dividend, decimal dividendWhenZore = 1m)
    {
        // A zero second argument is replaced by the fallback, which is 1 by default, so
        // Divide4Fix(5, 0) computes 5 / 1.
        if (dividend == decimal.Zero)
        {
            dividend = dividendWhenZore;
        }
        return (divisor / dividend).Retain4Fix();
    }
}
