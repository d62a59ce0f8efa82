/*
 * Plain holder for one restore's figures: uncompressed and compressed byte totals, file count,
 * error text and start time, added onto EBackupBase. It carries no data-contract attributes, and
 * its setters accept any value, including negative sizes.
 */
using System;

namespace Zalviria.BAR.Common.Entities
{
    public class ERestoreFileInfo : EBackupBase
    {
        long actualDataSize;
        long compressedDataSize;
        int totalFiles;

        string error;
        DateTime restoreStartTime;

        public ERestoreFileInfo()
        {
        }

        public long ActualDataSize
        {
            get { return actualDataSize; }
            set { actualDataSize = value; }
        }

        public long CompressedDataSize
        {
            get { return compressedDataSize; }
            set { compressedDataSize = value; }
        }

        public int TotalFiles
        {
            get { return totalFiles; }
            set { totalFiles = value; }
        }

        public string Error
        {
            get { return error; }
            set { error = value; }
        }

        /// <summary>
        /// Reads DateTime.MinValue until a start time is assigned.
        /// </summary>
        public DateTime RestoreStartTime
        {
            get { return restoreStartTime; }
            set { restoreStartTime = value; }
        }
    }
}
