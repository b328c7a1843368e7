/*
 * Compares and validates version strings using System.Version, rejecting empty or unparsable
 * input.
 */
using System;

namespace Evvidex.GXtest.Common.Utils
{
    public static class VersionHelper
    {
        /// <summary>
        /// Throws for empty or invalid input, returns 0 for equal versions, and otherwise returns a
        /// named result; e.g. "2.1" against "2.0.5" gives InstalledVersionIsTheNewest.
        /// System.Version ranks a missing component below zero, so "1.0" is lower than "1.0.0".
        /// </summary>
        public static int Compare(string versionA, string versionB)
        {
            if (string.IsNullOrEmpty(versionA) || string.IsNullOrEmpty(versionB))
                throw new Exception("Versions can not be empty.");
            if (!IsValidVersion(versionA))
                throw new Exception(versionA + " is not a valid version number.");
            if (!IsValidVersion(versionB))
                throw new Exception(versionB + " is not a valid version number.");

            var firstVersion = new Version(versionA);
            var secondVersion = new Version(versionB);
            if (firstVersion > secondVersion)
                return VersionCompareResult.InstalledVersionIsTheNewest;
            else if (firstVersion < secondVersion)
                return VersionCompareResult.NewVersionAvailable;
            else
                return 0;
        }
        /// <summary>
        /// Valid means System.Version can parse it: two to four numeric parts, so "1" or "1.a"
        /// return false.
        /// </summary>
        public static bool IsValidVersion(string version)
        {
            try
            {
                if (string.IsNullOrEmpty(version))
                    return false;
                var instance = new Version(version);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
