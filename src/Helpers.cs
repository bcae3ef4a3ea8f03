/*
 * Inserts spaces between joined words: inside an uppercase run before a capitalised word, before a
 * capital, and after a letter followed by a non-letter, so "PlayerHP2" becomes "Player HP 2".
 */
using System.Text.RegularExpressions;
using UnityEngine;

public static class Helpers {

    public static string FixSpacesInStr(string stringToFix)
    {
        var r = new Regex(@"
                (?<=[A-Z])(?=[A-Z][a-z]) |
                 (?<=[^A-Z])(?=[A-Z]) |
                 (?<=[A-Za-z])(?=[^A-Za-z])", RegexOptions.IgnorePatternWhitespace);

        string result = r.Replace(stringToFix, " ");
        return result;
    }

}
