using System.Globalization;
using System.Numerics;

/// <summary>
/// The game's coin number, of any size. Saves and configs hold it as plain digits (SetToString);
/// the screen shows it short with a unit (GetUnitText).
/// </summary>
public class BigInt
{
    private readonly BigInteger value;

    public BigInt()
    {
        value = BigInteger.Zero;
    }

    public BigInt(int nub)
    {
        value = nub;
    }

    /// <summary>
    /// Reads plain digits, with an optional leading minus.
    /// </summary>
    public BigInt(string digits)
    {
        value = BigInteger.Parse(digits, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
    }

    private BigInt(BigInteger nub)
    {
        value = nub;
    }

    public static BigInt operator +(BigInt a, BigInt b)
    {
        return new BigInt(a.value + b.value);
    }

    public static BigInt operator -(BigInt a, BigInt b)
    {
        return new BigInt(a.value - b.value);
    }

    public static BigInt operator *(BigInt a, int b)
    {
        return new BigInt(a.value * b);
    }

    public static BigInt operator *(BigInt a, BigInt b)
    {
        return new BigInt(a.value * b.value);
    }

    /// <summary>
    /// Integer division, rounding toward zero: 7 / 2 is 3.
    /// </summary>
    public static BigInt operator /(BigInt a, int b)
    {
        return new BigInt(BigInteger.Divide(a.value, b));
    }

    public static bool operator >=(BigInt a, BigInt b)
    {
        return a.value >= b.value;
    }

    public static bool operator <=(BigInt a, BigInt b)
    {
        return a.value <= b.value;
    }

    public static bool operator >(BigInt a, BigInt b)
    {
        return a.value > b.value;
    }

    public static bool operator <(BigInt a, BigInt b)
    {
        return a.value < b.value;
    }

    /// <summary>
    /// The plain digits, e.g. "1234567", as saves and configs hold them.
    /// </summary>
    public string SetToString()
    {
        return value.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Short display text. Below 1000 the digits; from 1000 up the value over 1000^n, n the largest
    /// with value >= 1000^n, with at most two decimals (truncated, trailing zeros dropped) and the
    /// unit ConfigManager.SuffixTextConfig[n]: 1500 gives "1.5K", 1234567 gives "1.23M". Past the
    /// last unit, the last unit is used with a larger number in front.
    /// </summary>
    public string GetUnitText()
    {
        BigInteger abs = BigInteger.Abs(value);
        if (abs < 1000)
        {
            return SetToString();
        }

        int n = 0;
        BigInteger power = BigInteger.One;
        while (ConfigManager.SuffixTextConfig.ContainsKey(n + 1) && abs >= power * 1000)
        {
            power *= 1000;
            n++;
        }
        if (n == 0)
        {
            return SetToString();
        }

        BigInteger whole = BigInteger.DivRem(abs, power, out BigInteger rest);
        int hundredths = (int)(rest * 100 / power);
        string text = whole.ToString(CultureInfo.InvariantCulture);
        if (hundredths > 0)
        {
            text += "." + hundredths.ToString("00", CultureInfo.InvariantCulture).TrimEnd('0');
        }
        if (value.Sign < 0)
        {
            text = "-" + text;
        }
        return text + ConfigManager.SuffixTextConfig[n].index;
    }
}
