/*
 * Extends EDSMaster with an account's address and contact data: country and state codes, three
 * address lines, pincode, mobile and email.
 */
namespace Zalviria.Data.Store.Entities
{
	#region CLASS: EDSAccountMaster
	public class EDSAccountMaster : EDSMaster
	{
		#region PROPERTIES
		/// <summary>
		/// Country and state are numeric codes that start at zero, and nothing here checks them
		/// against any list.
		/// </summary>
		private long countryCode;
		private long stateCode;
		private string addressLine1;
		private string addressLine2;
		private string addressLine3;
		/// <summary>
		/// Pincode is kept as a string, like the mobile number, so leading zeros and any formatting
		/// survive as given.
		/// </summary>
		private string pincode;
		private string mobile;
		private string email;
		public long CountryCode
		{
			get { return countryCode; }
			set { countryCode = value; }
		}
		public long StateCode
		{
			get { return stateCode; }
			set { stateCode = value; }
		}
		public string AddressLine1
		{
			get { return addressLine1; }
			set { addressLine1 = value; }
		}
		public string AddressLine2
		{
			get { return addressLine2; }
			set { addressLine2 = value; }
		}
		public string AddressLine3
		{
			get { return addressLine3; }
			set { addressLine3 = value; }
		}
		public string Pincode
		{
			get { return pincode; }
			set { pincode = value; }
		}
		public string Mobile
		{
			get { return mobile; }
			set { mobile = value; }
		}
		public string Email
		{
			get { return email; }
			set { email = value; }
		}
		#endregion
	}
	#endregion CLASS: EDSAccountMaster
}
