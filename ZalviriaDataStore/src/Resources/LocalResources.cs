/*
 * Format strings and a label shared inside the assembly; the fields aren't readonly, so any
 * assignment changes them for every reader.
 */
namespace Zalviria.Data.Store.Resources
{
    internal static class LocalResources
    {
        public static string DateFormat = "MMM dd, yyyy";
        public static string DateTimeFormat = "MMM dd, yyyy HH:mm:ss";
        public static string AllRecords = "All";
    }
}
