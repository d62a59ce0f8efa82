/*
 * Empty abstract data-contract base shared by ERestoreDestination and ERestoreSet.
 */
using System.Runtime.Serialization;

namespace Zalviria.BAR.Common.Entities
{
    [DataContract]
    public abstract class ERestoreBase
    {

    }
}
