using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Text helpers of the UI: money is written with dots between thousands, as in Vietnamese
/// ("1.250.000").
/// </summary>
public static class StringClass
{
    private static readonly NumberFormatInfo MoneyFormat = new NumberFormatInfo
    {
        NumberGroupSeparator = ".",
        NumberDecimalSeparator = ",",
        NegativeSign = "-"
    };

    /// <summary>
    /// Full amount with thousands grouped: 1250000 gives "1.250.000", -500 gives "-500".
    /// </summary>
    public static string FormatFormMoney(long money)
    {
        return money.ToString("#,0", MoneyFormat);
    }

    /// <summary>
    /// Balance text of the lobby header, the full grouped amount.
    /// </summary>
    public static string FormatMoney(long money)
    {
        return FormatFormMoney(money);
    }

    /// <summary>
    /// Short amount for chips and room stakes: 500 gives "500", 1000 "1K", 1500 "1,5K",
    /// 2000000 "2M", 1000000000 "1B". At most one decimal, never rounded up into the next unit.
    /// </summary>
    public static string FormatShortMoney(long money)
    {
        long abs = Math.Abs(money);
        string sign = money < 0 ? "-" : string.Empty;
        if (abs >= 1000000000L)
        {
            return sign + ShortUnit(abs, 1000000000L) + "B";
        }
        if (abs >= 1000000L)
        {
            return sign + ShortUnit(abs, 1000000L) + "M";
        }
        if (abs >= 1000L)
        {
            return sign + ShortUnit(abs, 1000L) + "K";
        }
        return money.ToString(CultureInfo.InvariantCulture);
    }

    private static string ShortUnit(long value, long unit)
    {
        long whole = value / unit;
        long tenth = (value % unit) * 10 / unit;
        if (tenth == 0)
        {
            return whole.ToString(CultureInfo.InvariantCulture);
        }
        return whole.ToString(CultureInfo.InvariantCulture) + "," + tenth.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Count-down text: 44.5 gives "00:44", 3725 gives "01:02:05". Negative values show "00:00".
    /// </summary>
    public static string ConvertSecondToTime(float seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        long total = (long)seconds;
        long hours = total / 3600;
        long minutes = (total % 3600) / 60;
        long secs = total % 60;
        if (hours > 0)
        {
            return string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, secs);
        }
        return string.Format("{0:00}:{1:00}", minutes, secs);
    }

    /// <summary>
    /// Removes every white-space character, e.g. from a link.
    /// </summary>
    public static string RemoveSpace(string s)
    {
        if (string.IsNullOrEmpty(s))
        {
            return s;
        }
        StringBuilder builder = new StringBuilder(s.Length);
        foreach (char c in s)
        {
            if (!char.IsWhiteSpace(c))
            {
                builder.Append(c);
            }
        }
        return builder.ToString();
    }

    /// <summary>
    /// Collapses runs of white space into one space and trims both ends: "  Ba   Lan " gives
    /// "Ba Lan".
    /// </summary>
    public static string RemoveMultiSpace(string s)
    {
        if (string.IsNullOrEmpty(s))
        {
            return s;
        }
        return Regex.Replace(s, @"\s+", " ").Trim();
    }
}
