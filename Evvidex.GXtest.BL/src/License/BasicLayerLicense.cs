using System;

namespace Evvidex.GXtest.BL.License
{
    /// <summary>
    /// Represents the GeneXus license layers.
    /// </summary>
    public class LicenseLayer
    {
        /// <summary>
        /// Translates a Guid from a string to a <see cref="Guid"/> value.
        /// </summary>
        /// <param name="guidAsString"></param>
        /// <returns>The translated Guid value. 'Guid.Empty' if the value is not a Guid.</returns>
        public static Guid FromString(string guidAsString)
        {
            // Null, empty or malformed input returns Guid.Empty instead of throwing.
            // LicenseManager then maps it to the always-failing checker.
            if (Guid.TryParse(guidAsString, out Guid guidId))
            {
                return guidId;
            }
            return Guid.Empty;
        }

        /// <summary>
        /// The unique GUID id of the GeneXus basic layer.
        /// </summary>
        public static Guid BasicLayerId { get; } = new Guid("CC764F81-FB1B-41AA-A8B4-F3A4FD1663FE");

        /// <summary>
        /// The unique GUID id of the GeneXus premium layer.
        /// </summary>
        public static Guid PremiumLayerId { get; } = new Guid("D26D1280-E7CC-438E-A62A-52D85593CCB5");
    }
}
