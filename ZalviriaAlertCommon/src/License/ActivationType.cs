using System.Runtime.Serialization;

namespace Zalviria.Alert.License.Enumerations
{
    /// <summary>
    /// Kinds of activation request.
    /// </summary>
    [DataContract]
    public enum ActivationType : byte
    {
        [EnumMember]
        RegularLicense,

        [EnumMember]
        TrialLicense
    }
}
