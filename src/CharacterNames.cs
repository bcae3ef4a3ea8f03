/*
 * Builds random display names from two fixed word lists. A name is either a single word, a last
 * name plus first name, or a word followed by a number from one of three ranges, sometimes
 * lowercased.
 */
using System;
using UnityEngine;

public static class CharacterNames
{
    public static string[] firstNames = {"Sergio","Daniel","Carolina","David","Reina","Saul","Bernard","Danny","Dimas", "Yuri", "Ivan", "Laura"};
    public static string[] lastNames = { "Tapia", "Gutierrez", "Rueda", "Galviz", "Yuli", "Rivera", "Mamami", "Saucedo", "Dominguez","Escobar","Martin","Crespo","Johnson", "Williams","Jones","Brown","David","Miller","Wilson","Anderson","Thomas","Jackson","White","Robinson"};

    public static string getRandomString(string[] s)
    {
        // The integer range excludes the upper bound, so r lies between 0 and s.Length - 1.
        int r  = UnityEngine.Random.RandomRange(0, s.Length);
        return s[r];

    }
    public static string getRandomWord()
    {
        // Values 51 to 99 (49 of 100) pick a last name and 0 to 50 pick a first name, so first
        // names are slightly more likely.
        if(UnityEngine.Random.RandomRange(0,100) > 50)
        {
            return getRandomString(lastNames);
        }else
        {
            return getRandomString(firstNames);
        }

    }

    public static string getRandomNameNickStyle()
    {
        int num;
        // Suffix ranges, each with an exclusive upper bound: r 0 gives 1970 to 1999, r 1 gives 70
        // to 98, and r 2 gives 0 to 999.
        int r  = UnityEngine.Random.RandomRange(0, 3);
        if (r == 0)
        {
            num = UnityEngine.Random.RandomRange(1970,2000);
        }else if(r == 1)
        {
            num = UnityEngine.Random.RandomRange(70, 99);
        }else
        {
            num = UnityEngine.Random.RandomRange(0, 1000);
        }

        string w = getRandomWord();
        if(UnityEngine.Random.RandomRange(0,100) > 50)
        {
            w = w.ToLower();
        }
        return w + num;
    
    }

    public static string getRandomNameOfficialStyle()
    {
        // The last name comes first, separated by a single space.
        return getRandomString(lastNames) + " " + getRandomString(firstNames);
    }


   public  static string getRandomNameAnyStyle()
    {
        // r is 0, 1 or 2, so each of the three styles is equally likely.
        int r = UnityEngine.Random.RandomRange(0, 3);
        if (r == 0)
        {
            return getRandomWord();
        }else if(r == 1)
        {
            return getRandomNameOfficialStyle();

        }else if(r == 2)
        {
          return  getRandomNameNickStyle();
        }
        return getRandomWord();
    }

}
