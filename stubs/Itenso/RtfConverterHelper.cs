// Replacement for the RTF-to-HTML helper of the Itenso RTF converter (not served by any registry):
// the alert maker's one call, with the conversion handed to the RtfPipe package.
using System.Collections.Generic;
using System.IO;
using Itenso.Rtf.Converter.Image;
using RtfPipe;

namespace Zalviria.Alert.Itenso
{
    /// <summary>
    /// Converts an RTF document into HTML and writes its pictures as files.
    /// </summary>
    public class RtfConverterHelper
    {
        /// <summary>
        /// Returns the HTML of the RTF text with the list of the pictures it holds. Each picture is
        /// written into imageDirectory (created when needed) as imageN with the extension of its
        /// format, and the HTML refers to it by that path, spaces written as %20, the way the
        /// sender finds and embeds it.
        /// </summary>
        public KeyValuePair<string, RtfConvertedImageInfoCollection> ConvertRtf2Html(string rtfText, string imageDirectory)
        {
            RtfConvertedImageInfoCollection images = new RtfConvertedImageInfoCollection();

            RtfHtmlSettings settings = new RtfHtmlSettings();
            settings.ImageUriGetter = picture =>
            {
                if (!Directory.Exists(imageDirectory))
                {
                    Directory.CreateDirectory(imageDirectory);
                }

                string mimeType = picture.MimeType();
                string fileName = string.Format(@"{0}\image{1}{2}", imageDirectory, images.Count + 1, GetExtension(mimeType));
                File.WriteAllBytes(fileName, picture.Bytes);
                images.Add(new RtfConvertedImageInfo(fileName, mimeType));

                return fileName.Replace(" ", "%20");
            };

            string html = Rtf.ToHtml(rtfText, settings);
            return new KeyValuePair<string, RtfConvertedImageInfoCollection>(html, images);
        }

        private static string GetExtension(string mimeType)
        {
            switch (mimeType)
            {
                case "image/jpeg":
                    return ".jpg";
                case "image/png":
                    return ".png";
                case "image/bmp":
                    return ".bmp";
                case "image/gif":
                    return ".gif";
                case "image/wmf":
                case "image/x-wmf":
                    return ".wmf";
                case "image/emf":
                case "image/x-emf":
                    return ".emf";
                default:
                    return ".bin";
            }
        }
    }
}
