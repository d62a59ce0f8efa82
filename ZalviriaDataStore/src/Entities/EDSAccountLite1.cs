/*
 * Gives a light view of an account: numeric code, name, contact details, notes, company, status,
 * and its parent group both as a code and as a name.
 */
namespace Zalviria.Data.Store.Entities
{
	#region CLASS: EDSAccountLite1
	public class EDSAccountLite1
	{
		#region PROPERTIES
		private long code;
		private string name;
		private string email;
		private string notes;
		private string mobile;
		private string companyName;
		private string status;
		/// <summary>
		/// ParentGroup and ParentGroupName are separate fields with no link between them. Changing
		/// the code leaves the name as it was, so a caller changing one has to update the other
		/// itself.
		/// </summary>
		private long parentGroup;
		private string parentGroupName;
		public long Code
		{
			get { return code; }
			set { code = value; }
		}
		public string Name
		{
			get { return name; }
			set { name = value; }
		}
		public string Email
		{
			get { return email; }
			set { email = value; }
		}
		public string Notes
		{
			get { return notes; }
			set { notes = value; }
		}
		public string Mobile
		{
			get { return mobile; }
			set { mobile = value; }
		}
		public string CompanyName
		{
			get { return companyName; }
			set { companyName = value; }
		}
		public string Status
		{
			get { return status; }
			set { status = value; }
		}
		public long ParentGroup
		{
			get { return parentGroup; }
			set { parentGroup = value; }
		}
		public string ParentGroupName
		{
			get { return parentGroupName; }
			set { parentGroupName = value; }
		}

		#endregion
	}
	#endregion CLASS: EDSAccountLite1
}
