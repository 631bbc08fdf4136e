// Stand-in for the QLicense library (outside code that no package registry serves): only the members this program calls, written from its callers.

namespace QLicense
{
    /// <summary>
    /// Base of the program's licence class. It carries no data of its own; the subclass adds the
    /// licensed features and is read with XmlSerializer.
    /// </summary>
    public abstract class LicenseEntity
    {
    }
}
