namespace Evvidex.GXtest.Common.Utils
{
    /// <summary>
    /// Versions of the GXtest components in use
    /// </summary>
    public class GXtestVersion
    {
        public string Extension { get; set; }
        public string Module { get; set; }

        public override string ToString()
        {
            return string.Format(Messages.GXtestVersionsString, Extension, Module);
        }
    }
}
