namespace Zalviria.BAR.Common.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// To specify the type of compress image need to create
    /// </summary>
    [DataContract]
    public enum FileExtension : byte
    {
        /// <summary>
        /// To represent the image type as BAR
        /// </summary>
        [EnumMember]
        Bar = 0,

        /// <summary>
        /// To represent the image type as Zip
        /// </summary>
        [EnumMember]
        Zip,

        /// <summary>
        /// To represent the image type as Rar
        /// </summary>
        [EnumMember]
        Rar,

        /// <summary>
        /// To represent the image type as Gzip
        /// </summary>
        [EnumMember]
        Gzip
    }
}
