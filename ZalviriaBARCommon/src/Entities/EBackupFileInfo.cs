namespace Zalviria.BAR.Common.Entities
{
    /// <summary>
    /// Sizes, file count and error text gathered while one backup runs.
    /// </summary>
    public class EBackupFileInfo : EBackupBase
    {
        public long ActualDataSize { get; set; }

        public long CompressedDataSize { get; set; }

        public int TotalFiles { get; set; }

        public string Error { get; set; }
    }
}
