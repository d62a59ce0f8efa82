/*
 * Holds one shared KeyPress handler, built from NumericCheck, for the BackupSet form.
 */
using Zalviria.BAR.Common;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Console.BAL;
using Zalviria.BAR.Console.Common;
using Zalviria.BAR.Console.Common.Utilities;
using Zalviria.Win.Core.Controls.Forms;
using System;
using System.Windows.Forms;

namespace Zalviria.BAR.Console.APP.Forms
{
    public partial class BackupSet : FormBase
    {
        #region Fields

        /// <summary>
        /// Being static, this one delegate is created once for all BackupSet instances, and
        /// NumericCheck must be a static method to be used here.
        /// </summary>
        private static KeyPressEventHandler NumericCheckHandler = new KeyPressEventHandler(NumericCheck);

        #endregion Fields

        #region Constructors

        #endregion Constructors

        #region Methods

        #region Private

        #endregion Private

        #endregion Methods


    }
}
