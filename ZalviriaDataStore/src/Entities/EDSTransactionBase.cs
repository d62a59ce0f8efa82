/*
 * Abstract base that adds a transaction's date, number, numeric type and type name to EDSBaseCode.
 * EDSBill builds on it.
 */
using System;

namespace Zalviria.Data.Store.Entities
{
	#region CLASS: EDSTransactionBase
	public abstract class EDSTransactionBase : EDSBaseCode
	{
		#region PROPERTIES
		private DateTime date;
		private string number;
		/// <summary>
		/// Type and TypeName are kept apart, so nothing stops them from disagreeing.
		/// </summary>
		private short type;
		private string typeName;
		public DateTime Date
		{
			get { return date; }
			set { date = value; }
		}
		public string Number
		{
			get { return number; }
			set { number = value; }
		}
		public short Type
		{
			get { return type; }
			set { type = value; }
		}
		public string TypeName
		{
			get { return typeName; }
			set { typeName = value; }
		}
		#endregion
	}
	#endregion CLASS: EDSTransactionBase
}
