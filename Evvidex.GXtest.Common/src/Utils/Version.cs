/*
 * Compares two "major.minor.patch" version strings part by part as integers and returns 1, 0 or
 * -1. It throws on empty or malformed input.
 */
using System;
using System.Text.RegularExpressions;

namespace Evvidex.GXtest.Common.Utils
{
    public static class Version
    {
        public static int Compare(string versionA, string versionB)
        {
            if ((string.IsNullOrEmpty(versionA)) || string.IsNullOrEmpty(versionB))
            {
                throw new Exception("Versions can not be empty.");
            }

            // The pattern needs exactly three dot-separated digit groups, so "1.2" or "1.2.3-beta"
            // is rejected.
            Regex test = new Regex(@"^\d+\.\d+\.\d+$");
            if (!test.IsMatch(versionA))
            {
                throw new Exception(versionA + " is not a valid version number.");
            }
            if (!test.IsMatch(versionB))
            {
                throw new Exception(versionB + " is not a valid version number.");
            }

            string[] versionDigitsA = versionA.Split('.');
            string[] versionDigitsB = versionB.Split('.');

            int i = 0;
            // Parts are parsed as numbers, so "1.10.0" is greater than "1.9.0". The loop stops at
            // the first part that differs, and a digit group too large for int makes int.Parse
            // throw.
            while (i < 3 && int.Parse(versionDigitsA[i]) == int.Parse(versionDigitsB[i]))
            {
                ++i;
            }

            // All three parts are equal.
            if (i == 3)
            {
                return 0;
            }

            if (int.Parse(versionDigitsA[i]) > int.Parse(versionDigitsB[i]))
            {
                return 1;
            }

            if (int.Parse(versionDigitsA[i]) < int.Parse(versionDigitsB[i]))
            {
                return -1;
            }
            return 0;
        }
    }
}
