// Stand-in for the QLicense library (outside code that no package registry serves): only the members this program calls, written from its callers.

namespace QLicense
{
    /// <summary>
    /// Result of checking a licence.
    /// </summary>
    public enum LicenseStatus
    {
        UNDEFINED = 0,
        VALID = 1,
        INVALID = 2,
        CRACKED = 3
    }
}
