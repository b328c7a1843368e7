namespace Evvidex.GXtest.Common.Utils
{
    /// <summary>
    /// Values returned by VersionHelper.Compare(installedVersion, newVersion)
    /// </summary>
    public static class VersionCompareResult
    {
        public const int NewVersionAvailable = -1;
        public const int InstalledVersionIsTheNewest = 1;
    }
}
