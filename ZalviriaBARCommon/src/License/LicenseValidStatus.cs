namespace Zalviria.BAR.License
{
    /// <summary>
    /// Codes of a failed licence validation, used as the LicenseException code.
    /// </summary>
    public enum LicenseValidStatus
    {
        /// <summary>
        /// The product is not licensed on this machine (the same code 107 the makers throw).
        /// </summary>
        InvalidLicense = 107
    }
}
