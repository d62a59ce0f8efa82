/*
 * Part of the ComposeAlert form: it holds one shared KeyPressEventHandler delegate bound to
 * NumericCheck.
 */
using Zalviria.Alert.Common;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Console.APP.Properties;
using Zalviria.Alert.Console.BAL;
using Zalviria.Win.Core;
using System;
using System.Windows.Forms;
using Zalviria.Win.Core.Controls.Forms;

namespace Zalviria.Alert.Console.APP.Forms
{
	internal partial class ComposeAlert : FormBase, IDisposable
	{
	    /// <summary>
	    /// The static initializer runs once per type, so NumericCheck must be a static method
	    /// taking (object, KeyPressEventArgs).
	    /// </summary>
	    private static KeyPressEventHandler NumericCheckHandler = NumericCheck;
    }
}
