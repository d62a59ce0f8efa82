/*
 * Groups history entries and queue details into one container with plain get/set properties.
 */
using System.Collections.Generic;
using Zalviria.BAR.Common.Entities;

namespace Zalviria.BAR.Console.Common.Entities
{
    public class EData
    {
        /// <summary>
        /// Both lists stay null until assigned, since the constructor creates neither.
        /// </summary>
        private List<EHistory> _histories;
        private List<EQueueDetail> _queues;

        /// <summary>
        /// Constructor.
        /// </summary>
        public EData()
        {
        }

        public List<EHistory> Histories { get { return _histories; } set { _histories = value; } }

        public List<EQueueDetail> Queues { get { return _queues; } set { _queues = value; } }
    }
}
