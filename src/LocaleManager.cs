// Stand-in for the project's missing LocaleManager: texts of the current language read from
// Resources/Locales/<language>.txt (one "key<TAB>text" line each, {name} placeholders), the language
// list from Resources/Locales/languages.txt ("code<TAB>name[<TAB>temp]"), and the number, money,
// date and time formatters. The game clock counts days from 1 January 2000 (Engine.current_day).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class LocaleManager
{
    public enum TERM { NULL }

    public enum MoneyType { Short, Full }

    static string language = "en";
    /// <summary>The language of the texts (loaded from the preference at the first read).</summary>
    public static string currentLanguage { get { loadCurrentLocale(); return language; } }
    public static bool localLanguageLoaded = false;
    public static Dictionary<string, string> available_languages = new Dictionary<string, string>();
    public static Dictionary<string, string> temp_languages = new Dictionary<string, string>();
    public static string[] months = { "january", "february", "march", "april", "may", "june", "july",
        "august", "september", "october", "november", "december" };

    static Dictionary<string, string> texts = new Dictionary<string, string>();
    static readonly DateTime firstDay = new DateTime(2000, 1, 1);
    static readonly CultureInfo inv = CultureInfo.InvariantCulture;

    static LocaleManager()
    {
        foreach (string[] cols in ReadLines("Locales/languages"))
        {
            if (cols.Length > 2 && cols[2].Trim() == "temp")
                temp_languages[cols[0]] = cols[1];
            else
                available_languages[cols[0]] = cols[1];
        }
    }

    static IEnumerable<string[]> ReadLines(string path)
    {
        TextAsset asset = Resources.Load<TextAsset>(path);
        string all = asset != null ? asset.text : null;
        if (string.IsNullOrEmpty(all))
            yield break;
        foreach (string line in all.Split('\n'))
        {
            string l = line.TrimEnd('\r');
            int tab = l.IndexOf('\t');
            if (tab > 0 && !l.StartsWith("#"))
                yield return l.Split('\t');
        }
    }

    /// <summary>Loads the texts of the language kept in the LANGUAGE preference (English if none).</summary>
    public static void loadCurrentLocale()
    {
        if (localLanguageLoaded)
            return;
        string lang = PlayerPrefs.GetString("LANGUAGE", "en");
        if (!available_languages.ContainsKey(lang) && !temp_languages.ContainsKey(lang))
            lang = "en";
        language = lang;
        texts = new Dictionary<string, string>();
        foreach (string[] cols in ReadLines("Locales/" + lang))
            texts[cols[0]] = cols[1].Replace("\\n", "\n");
        localLanguageLoaded = true;
    }

    /// <summary>Text for the key in the current language; the key itself when the file lacks it.</summary>
    public static string getLiteral(string key)
    {
        loadCurrentLocale();
        if (key == null)
            return string.Empty;
        string text;
        return texts.TryGetValue(key, out text) ? text : key;
    }

    public static string getLiteral(string key, TERM term)
    {
        return getLiteral(key);
    }

    /// <summary>Text with each {name} placeholder replaced by its value.</summary>
    public static string getLiteral(string key, Dictionary<string, string> values)
    {
        string text = getLiteral(key);
        foreach (KeyValuePair<string, string> kv in values)
            text = text.Replace("{" + kv.Key + "}", kv.Value);
        return text;
    }

    /// <summary>Text with placeholders given as name, value, name, value...</summary>
    public static string getLiteral(string key, params object[] nameValues)
    {
        string text = getLiteral(key);
        for (int i = 0; i + 1 < nameValues.Length; i += 2)
            text = text.Replace("{" + nameValues[i] + "}", nameValues[i + 1] != null ? nameValues[i + 1].ToString() : string.Empty);
        return text;
    }

    public static string GetLocalesCredits()
    {
        return getLiteral("_locales_credits");
    }

    // ---- numbers and money ----

    /// <summary>Full number with thousands separators, e.g. 1234.5 with 1 decimal gives "1,234.5".</summary>
    public static string formatNumber(double value, int decimals = 0)
    {
        return value.ToString("N" + decimals, inv);
    }

    /// <summary>The number written in the text, formatted as formatNumber does.</summary>
    public static string formatNumber(string number)
    {
        return formatNumber(double.Parse(number, inv));
    }

    /// <summary>COUNTER: the rounded whole number without separators, as a score counter shows it.</summary>
    public static string formatNumber(double value, FORMAT format)
    {
        return Math.Round(value).ToString("0", inv);
    }

    /// <summary>Short number: 1234 gives "1.2K", 3400000 gives "3.4M" (up to the given decimals).</summary>
    public static string formatNumberShort(double value, int decimals = 1)
    {
        string pattern = "#,0." + new string('#', decimals);
        // The unit is chosen after rounding, so 999999 gives "1M", not "1,000K".
        int unit = 0;
        while (unit < 3 && Math.Abs(Math.Round(value, decimals, MidpointRounding.AwayFromZero)) >= 1000) { value /= 1000; unit++; }
        return value.ToString(pattern, inv) + new[] { "", "K", "M", "B" }[unit];
    }

    /// <summary>The full number while it has at most the given digits, else the short form.</summary>
    public static string formatNumberShortDigits(double value, int decimals = 0, int digits = 4)
    {
        if (Math.Abs(value) < Math.Pow(10, digits))
            return formatNumber(value, decimals);
        return formatNumberShort(value, decimals);
    }

    /// <summary>A clock speed in MHz: "800 MHz", or "1.5 GHz" from 1000 MHz up.</summary>
    public static string formatNumberShortMHz(float mhz)
    {
        if (mhz >= 1000f)
            return (mhz / 1000f).ToString("0.#", inv) + " GHz";
        return mhz.ToString("0", inv) + " MHz";
    }

    static string Money(double value, string number)
    {
        return value < 0 ? "-$" + number.TrimStart('-') : "$" + number;
    }

    public static string formatMoney(double value, int decimals = 0)
    {
        return Money(value, formatNumber(value, decimals));
    }

    public static string formatMoney(double value, MoneyType type)
    {
        return type == MoneyType.Full ? formatMoney(value, 0) : formatMoneyShort(value, 0);
    }

    public static string formatMoneyShort(double value, int decimals = 1)
    {
        return Money(value, formatNumberShort(value, decimals));
    }

    public static string formatMoneyShortDigits(double value, int decimals = 0, int digits = 4)
    {
        return Money(value, formatNumberShortDigits(value, decimals, digits));
    }

    // ---- dates and times (days since the game's first day) ----

    public static DateTime getDateTime(double day)
    {
        return firstDay.AddDays(day);
    }

    /// <summary>The day number of a date, the inverse of getDateTime.</summary>
    public static float DeFormatDate(DateTime date)
    {
        return (float)(date - firstDay).TotalDays;
    }

    /// <summary>First day of the month (1-12, later months roll into the next years) of a game year (0 = first).</summary>
    public static DateTime formatDate(int month, int year)
    {
        return firstDay.AddYears(year).AddMonths(month - 1);
    }

    /// <summary>The date of a day: "default" is dd/MM/yyyy, else a .NET date pattern; withTime adds HH:mm.</summary>
    public static string formatDate(double day, string format = "default", bool withTime = false)
    {
        DateTime date = getDateTime(day);
        string text = date.ToString(format == "default" ? "dd/MM/yyyy" : format, inv);
        if (withTime)
            text += " " + date.ToString("HH:mm", inv);
        return text;
    }

    /// <summary>A span of days: "2.5d" from one day up, else hours, "5.5h".</summary>
    public static string formatTime(float days)
    {
        return Span(days, "0.#");
    }

    public static string formatTimeNoDecimal(float days)
    {
        return Span(days, "0");
    }

    static string Span(float days, string pattern)
    {
        if (Math.Abs(days) >= 1f)
            return days.ToString(pattern, inv) + "d";
        return (days * 24f).ToString(pattern, inv) + "h";
    }

    // ---- text ----

    /// <summary>The text cut to length characters, with the ending added when it was cut.</summary>
    public static string Truncate(string text, int length, string ending = "")
    {
        if (text == null || text.Length <= length)
            return text;
        return text.Substring(0, length) + ending;
    }

    /// <summary>A file name made of letters, digits, '-' and '_' only (others become '_').</summary>
    public static string getValidFilenameSecure(string name)
    {
        StringBuilder sb = new StringBuilder(name.Length);
        foreach (char c in name)
            sb.Append((c < 128 && char.IsLetterOrDigit(c)) || c == '-' || c == '_' ? c : '_');
        return sb.ToString();
    }
}
