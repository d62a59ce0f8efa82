// Replacement for the converted-image list of the Itenso RTF converter (not served by any
// registry): the members the alert maker reads.
using System.Collections.ObjectModel;

namespace Itenso.Rtf.Converter.Image
{
    /// <summary>
    /// One picture written out by a conversion.
    /// </summary>
    public class RtfConvertedImageInfo
    {
        public RtfConvertedImageInfo(string fileName, string mimeType)
        {
            this.FileName = fileName;
            this.MimeType = mimeType;
        }

        /// <summary>
        /// Path of the written picture file.
        /// </summary>
        public string FileName { get; private set; }

        public string MimeType { get; private set; }
    }

    /// <summary>
    /// The pictures of one conversion, in document order.
    /// </summary>
    public class RtfConvertedImageInfoCollection : Collection<RtfConvertedImageInfo>
    {
    }
}
