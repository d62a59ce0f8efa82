/*
 * Names an account group for a company, identified by a numeric Code and carrying a free-text
 * Status.
 */
namespace Zalviria.Data.Store.Entities
{
	#region CLASS: EDSAccountGroup
	public class EDSAccountGroup
	{
		#region PROPERTIES
		private string companyName;
		private string name;
		private long code;
		/// <summary>
		/// Status is a plain string, not an enum, so no set of allowed values is enforced here.
		/// </summary>
		private string status;

		public string CompanyName
		{
			get { return companyName; }
			set { companyName = value; }
		}
		public string Name
		{
			get { return name; }
			set { name = value; }
		}
		public long Code
		{
			get { return code; }
			set { code = value; }
		}
		public string Status
		{
			get { return status; }
			set { status = value; }
		}
		#endregion
	}
	#endregion CLASS: EDSAccountGroup
}
