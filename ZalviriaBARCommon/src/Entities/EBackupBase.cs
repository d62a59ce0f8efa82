using System.Runtime.Serialization;

namespace Zalviria.BAR.Common.Entities
{
    /// <summary>
    /// A shared base type for the backup set, source, destination and file info records.
    /// </summary>
    [DataContract]
    public abstract class EBackupBase
    {

    }
}
