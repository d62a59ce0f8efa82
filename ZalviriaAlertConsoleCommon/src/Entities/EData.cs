using System;
using System.Collections.Generic;

using Zalviria.Alert.Common.Entites;

namespace Zalviria.Alert.Console.Common.Entities
{
    /// <summary>
    /// Bundles a list of history records with a list of queued email entries. Both lists start null
    /// and must be assigned before callers enumerate or add to them.
    /// </summary>
    public class EData
    {
        #region Private Fields

        private List<EHistory> _histories;
        private List<EQueueEmailTo> _queues;

        #endregion Private Fields

        #region Public Constructors

        public EData() { }

        #endregion Public Constructors

        #region Public Properties

        public List<EHistory> Histories
        {
            get { return _histories; }
            set { _histories = value; }
        }

        /// <summary>
        /// The getter hands back the stored list itself, so adding to it changes this object
        /// directly.
        /// </summary>
        public List<EQueueEmailTo> Queues
        {
            get { return _queues; }
            set { _queues = value; }
        }

        #endregion Public Properties
    }
}
