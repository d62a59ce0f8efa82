/*
 * Abstract base for master records built on EDSBaseCode. It holds a type, date, name, alias and
 * print name, a group code, the user and device with location data, a signature, a status with an
 * error text, and the MID and UID identifiers.
 */
using System;
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Entities
{
	#region CLASS: EDSMaster
	public abstract class EDSMaster : EDSBaseCode
	{
		#region PROPERTIES
		/// <summary>
		/// Type is a byte here while EDSTransactionBase uses a short, so values above 255 do not
		/// fit.
		/// </summary>
		private byte type;
		private DateTime date;
		private string name;
		private string alias;
		private string print;
		private long groupCode;
		private string username;
		private string device;
		/// <summary>
		/// Latitude and longitude are plain doubles that start at zero with no range checks, so a
		/// 0,0 position cannot be told apart from an unset one.
		/// </summary>
		private double latitude;
		private double longitude;
		private string location;
		private string signature;
		/// <summary>
		/// An enum field starts at the member whose value is zero, whether or not such a member is
		/// named.
		/// </summary>
		private DSMasterStatus status;
		private string error;
		private long mID;
		private string uID;
		public byte Type
		{
			get { return type; }
			set { type = value; }
		}
		public DateTime Date
		{
			get { return date; }
			set { date = value; }
		}
		public string Name
		{
			get { return name; }
			set { name = value; }
		}
		public string Alias
		{
			get { return alias; }
			set { alias = value; }
		}
		public string Print
		{
			get { return print; }
			set { print = value; }
		}
		public long GroupCode
		{
			get { return groupCode; }
			set { groupCode = value; }
		}
		public string Username
		{
			get { return username; }
			set { username = value; }
		}
		public string Device
		{
			get { return device; }
			set { device = value; }
		}
		public double Latitude
		{
			get { return latitude; }
			set { latitude = value; }
		}
		public double Longitude
		{
			get { return longitude; }
			set { longitude = value; }
		}
		public string Location
		{
			get { return location; }
			set { location = value; }
		}
		public string Signature
		{
			get { return signature; }
			set { signature = value; }
		}
		public DSMasterStatus Status
		{
			get { return status; }
			set { status = value; }
		}
		public string Error
		{
			get { return error; }
			set { error = value; }
		}
		public long MID
		{
			get { return mID; }
			set { mID = value; }
		}
		public string UID
		{
			get { return uID; }
			set { uID = value; }
		}
		#endregion
	}
	#endregion CLASS: EDSMaster
}
