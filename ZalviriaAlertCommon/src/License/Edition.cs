using System.Runtime.Serialization;

namespace Zalviria.Alert.License.Enumerations
{
    /// <summary>
    /// Editions of the product. Trial is the state of a machine without a valid licence and Licensed
    /// the state with one; the other members are the editions a licence is activated for.
    /// </summary>
    [DataContract]
    public enum Edition : byte
    {
        [EnumMember]
        Trial,

        [EnumMember]
        Licensed,

        [EnumMember]
        TrialLicense,

        [EnumMember]
        TrialEngineeringLicense,

        [EnumMember]
        RegularLicense,

        [EnumMember]
        RegularEngineeringLicense
    }
}
