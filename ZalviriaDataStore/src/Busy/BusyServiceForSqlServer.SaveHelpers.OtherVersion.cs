/*
 * Private helpers for the SQL Server service's save paths. They read series and item settings,
 * test whether vouchers, references or masters already exist, and produce next codes and auto
 * numbers. They also insert master rows, walk group parents, resize images to disk and split
 * dates. Most follow one pattern: build a command from a query supplied by
 * QueryHelperForSqlServer, bind typed parameters, read through ExecuteReader or ExecuteScalar,
 * then release the command with DropCommand in a finally block. Methods that take a SqlTransaction
 * bind their command to it, so their writes commit or roll back with the caller's save.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;
using System.Drawing;
using System.Drawing.Imaging;

namespace Zalviria.Data.Store.Busy
{
	internal partial class BusyServiceForSqlServer : Data.SqlServer.SqlServerBase, IDisposable
	{
		#region - Configuration Methods -
		/// <summary>
		/// Returns a new BusyConfiguration whenever the query runs, even with no rows; then every
		/// field keeps its default. If several rows come back, each overwrites the last, so the
		/// final row wins.
		/// </summary>
		private BusyConfiguration GetSeriesConfiguration(long seriesCode, byte recType)
		{
			SqlCommand command = null;
			BusyConfiguration config = null;
			try
			{
				command = this.CreateCommand(QueryHelperForSqlServer.GetSeriesConfiguration());
				this.AddInParameter(command, "@seriesCode", SqlDbType.Int, seriesCode);
				this.AddInParameter(command, "@recType", SqlDbType.SmallInt, recType);
				using (SqlDataReader reader = this.ExecuteReader(command))
				{
					config = new BusyConfiguration();
					while (reader.Read())
					{
						config.B1 = this.GetValue<bool>(reader, "B1");
						config.B2 = this.GetValue<bool>(reader, "B2");
						config.B3 = this.GetValue<bool>(reader, "B3");

						config.C1 = this.GetValue<string>(reader, "C1");
						config.C2 = this.GetValue<string>(reader, "C2");
						config.C3 = this.GetValue<string>(reader, "C3");
						config.C21 = this.GetValue<string>(reader, "C21");
						config.C23 = this.GetValue<string>(reader, "C23");

						config.I1 = this.GetValue<short>(reader, "I1");
						config.I2 = this.GetValue<short>(reader, "I2");
						config.I3 = this.GetValue<short>(reader, "I3");
						config.I4 = this.GetValue<short>(reader, "I4");
						config.I5 = this.GetValue<short>(reader, "I5");
						config.I6 = this.GetValue<short>(reader, "I6");

						config.L2 = this.GetValue<int>(reader, "L2");
						config.L3 = this.GetValue<int>(reader, "L3");
						config.L4 = this.GetValue<int>(reader, "L4");
					}
				}
			}
			finally
			{
				this.DropCommand(command, true);
			}
			return config;
		}

		/// <summary>
		/// Reads only the three flags needed for voucher approval, for the given series and record
		/// type.
		/// </summary>
		private BusyConfiguration GetSeriesVoucherApprovalConfiguration(long seriesCode, byte recType)
		{
			SqlCommand command = null;
			BusyConfiguration config = null;
			try
			{
				command = this.CreateCommand(QueryHelperForSqlServer.GetSeriesVoucherApprovalConfiguration());
				this.AddInParameter(command, "@seriesCode", SqlDbType.Int, seriesCode);
				this.AddInParameter(command, "@recType", SqlDbType.SmallInt, recType);
				using (SqlDataReader reader = this.ExecuteReader(command))
				{
					config = new BusyConfiguration();
					// With no matching row, B2 defaults to true rather than false; a series with a
					// row keeps whatever B2 that row holds.
					if (!reader.HasRows)
					{
						config.B2 = true;
					}
					while (reader.Read())
					{
						config.B1 = this.GetValue<bool>(reader, "B1");
						config.B2 = this.GetValue<bool>(reader, "B2");
						// Here B3 is filled from column B4, unlike GetSeriesConfiguration, which
						// reads column B3.
						config.B3 = this.GetValue<bool>(reader, "B4");
					}
				}
			}
			finally
			{
				this.DropCommand(command, true);
			}
			return config;
		}
		#endregion

		#region - Limited Helper Methods -
		/// <summary>
		/// True as soon as the query yields any row; the row's contents are never read.
		/// </summary>
		private bool IsVoucherNumberExist(long seriesCode, byte type, string number)
		{
			SqlCommand command = null;
			bool isExists = false;
			try
			{
				command = this.CreateCommand(QueryHelperForSqlServer.IsVoucherNumberExist());
				this.AddInParameter(command, "@seriesCode", SqlDbType.Int, seriesCode);
				this.AddInParameter(command, "@type", SqlDbType.SmallInt, type);
				this.AddInParameter(command, "@number", SqlDbType.VarChar, number);
				using (SqlDataReader reader = this.ExecuteReader(command))
				{
					isExists = reader.HasRows;
				}
			}
			finally
			{
				this.DropCommand(command, true);
			}
			return isExists;
		}

		/// <summary>
		/// Returns the last stored AutoVchNo plus one, or 1 when no row exists. For example, a
		/// stored 41 gives 42.
		/// </summary>
		private int GetNextVoucherAutoNumber(long seriesCode, DateTime date, int renumberFrequency)
		{
			SqlCommand command = null;
			int lastNumber = 0;
			try
			{
				// A frequency of exactly 3 picks the query variant that takes no date. Any other
				// value also binds the voucher date, so the last number is looked up relative to
				// that date.
				if (renumberFrequency == 3)
				{
					command = this.CreateCommand(QueryHelperForSqlServer.GetLastVoucherAutoNumber(true));
					this.AddInParameter(command, "@seriesCode", SqlDbType.Int, seriesCode);
				}
				else
				{
					command = this.CreateCommand(QueryHelperForSqlServer.GetLastVoucherAutoNumber(false));
					this.AddInParameter(command, "@seriesCode", SqlDbType.Int, seriesCode);
					this.AddInParameter(command, "@voucherDate", SqlDbType.DateTime, date);
				}
				using (SqlDataReader reader = this.ExecuteReader(command))
				{
					while (reader.Read())
					{
						lastNumber = this.GetValue<int>(reader, "AutoVchNo");
					}
				}
			}
			finally
			{
				this.DropCommand(command, true);
			}
			return lastNumber + 1;
		}

		/// <summary>
		/// Last VchCode plus one, or 1 for an empty result. The value is read as int and widened to
		/// long before the addition.
		/// </summary>
		private long GetNextVoucherCode()
		{
			SqlCommand command = null;
			long lastCode = 0;
			try
			{
				command = this.CreateCommand(QueryHelperForSqlServer.GetLastVoucherCode());
				using (SqlDataReader reader = this.ExecuteReader(command))
				{
					while (reader.Read())
					{
						lastCode = this.GetValue<int>(reader, "VchCode");
					}
				}
			}
			finally
			{
				this.DropCommand(command, true);
			}
			return lastCode + 1;
		}

		/// <summary>
		/// Unlike GetNextVoucherCode, the last code is held in an int, so the addition is done in
		/// int and only the result is widened to long.
		/// </summary>
		private long GetNextReferenceCode()
		{
			SqlCommand command = null;
			int lastCode = 0;
			try
			{
				command = this.CreateCommand(QueryHelperForSqlServer.GetLastReferenceCode());
				using (SqlDataReader reader = this.ExecuteReader(command))
				{
					while (reader.Read())
					{
						lastCode = this.GetValue<int>(reader, "RefCode");
					}
				}
			}
			finally
			{
				this.DropCommand(command, true);
			}
			return lastCode + 1;
		}

		/// <summary>
		/// The account code and reference number are placed into the query text by the helper
		/// rather than bound as parameters. The command joins the caller's transaction, so it sees
		/// rows written earlier in the same save. Assigning to cmd does not change the caller's
		/// variable, since it is passed by value.
		/// </summary>
		private bool IsReferenceNumberExist(SqlCommand cmd, SqlTransaction trans, long accountCode, string refNumber)
		{
			bool isExists = false;
			cmd = this.CreateCommand(QueryHelperForSqlServer.IsReferenceNumberExist(accountCode, refNumber), trans);
			using (SqlDataReader reader = this.ExecuteReader(cmd))
			{
				if (reader.HasRows)
				{
					isExists = true;
				}
			}
			return isExists;
		}

		/// <summary>
		/// True when any voucher row matches the given type and code.
		/// </summary>
		private bool IsVoucherExist(byte type, long code)
		{
			SqlCommand command = null;
			bool isExists = false;
			try
			{
				command = this.CreateCommand(QueryHelperForSqlServer.IsVoucherExist());
				this.AddInParameter(command, "@type", SqlDbType.SmallInt, type);
				this.AddInParameter(command, "@code", SqlDbType.Int, code);
				using (SqlDataReader reader = this.ExecuteReader(command))
				{
					isExists = reader.HasRows;
				}
			}
			finally
			{
				this.DropCommand(command, true);
			}
			return isExists;
		}

		private bool IsPeddleVoucherExist(byte type, string uId, long mId, string username)
		{
			SqlCommand command = null;
			bool isExists = false;
			try
			{
				command = this.CreateCommand(QueryHelperForSqlServer.IsPeddleVoucherExist());
				this.AddInParameter(command, "@type", SqlDbType.SmallInt, type);
				this.AddInParameter(command, "@uId", SqlDbType.VarChar, uId);
				this.AddInParameter(command, "@mId", SqlDbType.Int, mId);
				this.AddInParameter(command, "@createdBy", SqlDbType.VarChar, username);
				using (SqlDataReader reader = this.ExecuteReader(command))
				{
					isExists = reader.HasRows;
				}
			}
			finally
			{
				this.DropCommand(command, true);
			}
			return isExists;
		}
		/// <summary>
		/// Companion to IsPeddleVoucherExist with the same four keys. It returns the scalar id,
		/// read as int and widened to long.
		/// </summary>
		private long GetPeddleVoucherID(byte type, string uId, long mId, string username)
		{
			SqlCommand command = null;
			long id = 0;
			try
			{
				command = this.CreateCommand(QueryHelperForSqlServer.GetPeddleVoucherID());
				this.AddInParameter(command, "@type", SqlDbType.SmallInt, type);
				this.AddInParameter(command, "@uId", SqlDbType.VarChar, uId);
				this.AddInParameter(command, "@mId", SqlDbType.Int, mId);
				this.AddInParameter(command, "@createdBy", SqlDbType.VarChar, username);
				id = this.ExecuteScalar<int>(command);
			}
			finally
			{
				this.DropCommand(command, true);
			}
			return id;
		}
		/// <summary>
		/// Same four-key match as IsPeddleVoucherExist, but run against the master query.
		/// </summary>
		private bool IsPeddleMasterExist(byte type, string uId, long mId, string username)
		{
			SqlCommand command = null;
			bool isExists = false;
			try
			{
				command = this.CreateCommand(QueryHelperForSqlServer.IsPeddleMasterExist());
				this.AddInParameter(command, "@type", SqlDbType.SmallInt, type);
				this.AddInParameter(command, "@uId", SqlDbType.VarChar, uId);
				this.AddInParameter(command, "@mId", SqlDbType.Int, mId);
				this.AddInParameter(command, "@createdBy", SqlDbType.VarChar, username);
				using (SqlDataReader reader = this.ExecuteReader(command))
				{
					isExists = reader.HasRows;
				}
			}
			finally
			{
				this.DropCommand(command, true);
			}
			return isExists;
		}
		/// <summary>
		/// Returns the scalar master id for the same four keys checked by IsPeddleMasterExist.
		/// </summary>
		private long GetPeddleMasterID(byte type, string uId, long mId, string username)
		{
			SqlCommand command = null;
			long id = 0;
			try
			{
				command = this.CreateCommand(QueryHelperForSqlServer.GetPeddleMasterID());
				this.AddInParameter(command, "@type", SqlDbType.SmallInt, type);
				this.AddInParameter(command, "@uId", SqlDbType.VarChar, uId);
				this.AddInParameter(command, "@mId", SqlDbType.Int, mId);
				this.AddInParameter(command, "@createdBy", SqlDbType.VarChar, username);
				id = this.ExecuteScalar<int>(command);
			}
			finally
			{
				this.DropCommand(command, true);
			}
			return id;
		}

		/// <summary>
		/// Inserts one row for a party master inside the caller's transaction. The search type is
		/// fixed to Alias, and series, MC code and status are always bound as 0.
		/// </summary>
		private void AddMasterToHelp1(SqlTransaction trans, byte recType, long masterCode, EDSPartyMaster master)
		{
			SqlCommand command = this.CreateCommand(QueryHelperForSqlServer.InsertMasterIntoHelp1(), trans);
			this.AddInParameter(command, "@recType", SqlDbType.SmallInt, recType);
			this.AddInParameter(command, "@masterType", SqlDbType.SmallInt, master.Type);
			this.AddInParameter(command, "@masterCode", SqlDbType.Int, masterCode);
			this.AddInParameter(command, "@masterName", SqlDbType.VarChar, master.Name);
			this.AddInParameter(command, "@masterSearch", SqlDbType.SmallInt, (byte)SearchType.Alias);
			this.AddInParameter(command, "@masterGroup", SqlDbType.Int, master.GroupCode);
			this.AddInParameter(command, "@masterSeries", SqlDbType.Int, 0);
			this.AddInParameter(command, "@masterMCCode", SqlDbType.Int, 0);
			this.AddInParameter(command, "@masterStatus", SqlDbType.SmallInt, 0);
			this.ExecuteQuery(command);
		}

		/// <summary>
		/// Same insert as the party overload, taking its type, name and group from an account
		/// master.
		/// </summary>
		private void AddMasterToHelp1(SqlTransaction trans, byte recType, long masterCode, EDSAccountMaster master)
		{
			SqlCommand command = this.CreateCommand(QueryHelperForSqlServer.InsertMasterIntoHelp1(), trans);
			this.AddInParameter(command, "@recType", SqlDbType.SmallInt, recType);
			this.AddInParameter(command, "@masterType", SqlDbType.SmallInt, master.Type);
			this.AddInParameter(command, "@masterCode", SqlDbType.Int, masterCode);
			this.AddInParameter(command, "@masterName", SqlDbType.VarChar, master.Name);
			this.AddInParameter(command, "@masterSearch", SqlDbType.SmallInt, (byte)SearchType.Alias);
			this.AddInParameter(command, "@masterGroup", SqlDbType.Int, master.GroupCode);
			this.AddInParameter(command, "@masterSeries", SqlDbType.Int, 0);
			this.AddInParameter(command, "@masterMCCode", SqlDbType.Int, 0);
			this.AddInParameter(command, "@masterStatus", SqlDbType.SmallInt, 0);
			this.ExecuteQuery(command);
		}

		/// <summary>
		/// Skips the insert when mobile, email and first address line are all blank. Otherwise any
		/// null text field is stored as an empty string, so the row never gets null text.
		/// </summary>
		private void AddMasterToAddressInfo(SqlTransaction trans, long masterCode, EDSPartyMaster master)
		{
			if (string.IsNullOrWhiteSpace(master.Mobile) && string.IsNullOrWhiteSpace(master.Email) && string.IsNullOrWhiteSpace(master.AddressLine1))
				return;
			SqlCommand command = this.CreateCommand(QueryHelperForSqlServer.InsertMasterIntoAddressInfo(), trans);
			this.AddInParameter(command, "@masterCode", SqlDbType.Int, masterCode);
			this.AddInParameter(command, "@masterCountry", SqlDbType.SmallInt, master.CountryCode);
			this.AddInParameter(command, "@masterState", SqlDbType.SmallInt, master.StateCode);
			this.AddInParameter(command, "@masterAddress1", SqlDbType.VarChar, master.AddressLine1 ?? string.Empty);
			this.AddInParameter(command, "@masterAddress2", SqlDbType.VarChar, master.AddressLine2 ?? string.Empty);
			this.AddInParameter(command, "@masterAddress3", SqlDbType.VarChar, master.AddressLine3 ?? string.Empty);
			this.AddInParameter(command, "@masterPincode", SqlDbType.VarChar, master.Pincode ?? string.Empty);
			this.AddInParameter(command, "@masterEmail", SqlDbType.VarChar, master.Email ?? string.Empty);
			this.AddInParameter(command, "@masterMobile", SqlDbType.VarChar, master.Mobile ?? string.Empty);
			this.ExecuteQuery(command);
		}

		/// <summary>
		/// Account-master twin of the party overload, with the same skip rule and the same
		/// null-to-empty handling.
		/// </summary>
		private void AddMasterToAddressInfo(SqlTransaction trans, long masterCode, EDSAccountMaster master)
		{
			if (string.IsNullOrWhiteSpace(master.Mobile) && string.IsNullOrWhiteSpace(master.Email) && string.IsNullOrWhiteSpace(master.AddressLine1))
				return;
			SqlCommand command = this.CreateCommand(QueryHelperForSqlServer.InsertMasterIntoAddressInfo(), trans);
			this.AddInParameter(command, "@masterCode", SqlDbType.Int, masterCode);
			this.AddInParameter(command, "@masterCountry", SqlDbType.SmallInt, master.CountryCode);
			this.AddInParameter(command, "@masterState", SqlDbType.SmallInt, master.StateCode);
			this.AddInParameter(command, "@masterAddress1", SqlDbType.VarChar, master.AddressLine1 ?? string.Empty);
			this.AddInParameter(command, "@masterAddress2", SqlDbType.VarChar, master.AddressLine2 ?? string.Empty);
			this.AddInParameter(command, "@masterAddress3", SqlDbType.VarChar, master.AddressLine3 ?? string.Empty);
			this.AddInParameter(command, "@masterPincode", SqlDbType.VarChar, master.Pincode ?? string.Empty);
			this.AddInParameter(command, "@masterEmail", SqlDbType.VarChar, master.Email ?? string.Empty);
			this.AddInParameter(command, "@masterMobile", SqlDbType.VarChar, master.Mobile ?? string.Empty);
			this.ExecuteQuery(command);
		}

		/// <summary>
		/// The column number and the comma-joined master codes are formatted into the SQL text;
		/// only the amount is a bound parameter. For example, codes [5, 9] and column 3 fill the
		/// two placeholders with 3 and "5,9".
		/// </summary>
		private void AddSaleIntoFolio1(SqlTransaction trans, int columnNo, double value, List<long> masterCodes)
		{
			SqlCommand command = this.CreateCommand(string.Format(QueryHelperForSqlServer.UpdateAmountIntoFolio(), columnNo, string.Join(",", masterCodes)), trans);
			this.AddInParameter(command, "@value", SqlDbType.Float, value);
			this.ExecuteQuery(command);
		}

		/// <summary>
		/// Despite the name, this runs the root-parent query once and returns the Parent of the
		/// last row read, or 0 when there are none.
		/// </summary>
		private long GetParentGroup(long code)
		{
			SqlCommand command = null;
			long parent = 0;
			try
			{
				command = this.CreateCommand(QueryHelperForSqlServer.GetRootParentGroup());
				this.AddInParameter(command, "@code", SqlDbType.Int, code);
				using (SqlDataReader reader = this.ExecuteReader(command))
				{
					while (reader.Read())
					{
						parent = this.GetValue<int>(reader, "Parent");
					}
				}
			}
			finally
			{
				this.DropCommand(command, true);
			}
			return parent;
		}

		/// <summary>
		/// Climbs the group chain recursively, one query per level, until the parent is 0 or 102,
		/// and returns the last code before that stop. For example, if 250 has parent 180 and 180
		/// has parent 102, the result is 180. A group whose parent is 0 returns itself.
		/// </summary>
		private long GetRootParentGroup(long code)
		{
			SqlCommand command = null;
			long parent = 0;
			try
			{
				command = this.CreateCommand(QueryHelperForSqlServer.GetRootParentGroup());
				this.AddInParameter(command, "@code", SqlDbType.Int, code);
				long tmp = 0;
				using (SqlDataReader reader = this.ExecuteReader(command))
				{
					while (reader.Read())
					{
						tmp = this.GetValue<int>(reader, "Parent");
					}
					if (tmp == 0 || tmp == 102)
					{
						parent = code;
					}
					else
					{
						parent = this.GetRootParentGroup(tmp);
					}
				}
			}
			finally
			{
				this.DropCommand(command, true);
			}
			return parent;
		}

		/// <summary>
		/// A blank directory means no image is saved. A trailing backslash is added when missing,
		/// so the directory and file name don't run together when inserted into VOUCHER_IMAGE_NAME.
		/// </summary>
		private void SaveImageToDisk(string base64Image, string voucherImagePath, string voucherNumber)
		{
			if (string.IsNullOrWhiteSpace(voucherImagePath))
				return;
			if (!voucherImagePath.EndsWith(@"\"))
				voucherImagePath += @"\";
			string file = string.Format(VOUCHER_IMAGE_NAME, voucherImagePath.Trim(), voucherNumber.Trim());
			this.SaveImageToDisk(base64Image, file);
		}

		/// <summary>
		/// Decodes the base64 text; Convert.FromBase64String throws FormatException on invalid
		/// input. The image is then redrawn onto a fixed 300 x 246 canvas and saved as JPEG at the
		/// given path. The source is stretched to that size, so its aspect ratio is not kept.
		/// </summary>
		private void SaveImageToDisk(string base64Image, string file)
		{
			if (string.IsNullOrWhiteSpace(file))
				return;
			byte[] rawImage = Convert.FromBase64String(base64Image);
			int width = 300;
			int height = 246;
			

			using (MemoryStream memStream = new MemoryStream())
			{
				memStream.Write(rawImage, 0, rawImage.Length);
				// Rewinds the stream after writing; without this, Image.FromStream would start
				// reading at the end.
				memStream.Position = 0;
				using (Image image = Image.FromStream(memStream, true))
				{
					using (var bitmap = new Bitmap(width, height))
					{
						// Copies the source DPI so the resized bitmap keeps the same resolution
						// metadata.
						bitmap.SetResolution(image.HorizontalResolution, image.VerticalResolution);

						using (var graphics = Graphics.FromImage(bitmap))
						{
							// JPEG has no transparency, so the canvas is filled white first;
							// transparent source areas then come out white.
							graphics.Clear(Color.White);
							graphics.DrawImage(image, 0, 0, width, height);
						}
						bitmap.Save(file, ImageFormat.Jpeg);
					}
				}
			}
		}

		/// <summary>
		/// Only post-dated cheques are checked, and their date must be strictly later than the
		/// voucher's. An equal date fails, including the time of day. Every other cheque type
		/// passes.
		/// </summary>
		private bool IsChequeValid(DSChequeType chequeType, DateTime chequeDate, DateTime voucherDate)
		{
			if (chequeType == DSChequeType.PostDated)
			{
				return chequeDate > voucherDate;
			}
			return true;
		}

		/// <summary>
		/// Drops the time of day and keeps only year, month and day at midnight.
		/// </summary>
		private DateTime GetDatePart(DateTime date)
		{
			return new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
		}

		/// <summary>
		/// Places the time on the fixed base day 1900-01-01 and drops milliseconds. For example,
		/// 14:05:30.750 becomes 1900-01-01 14:05:30.
		/// </summary>
		private DateTime GetTimePart(DateTime date)
		{
			return new DateTime(1900, 1, 1, date.Hour, date.Minute, date.Second);
		}

		/// <summary>
		/// The same 1900-01-01 base day that GetTimePart uses.
		/// </summary>
		private DateTime GetMinDate()
		{
			return new DateTime(1900, 1, 1, 0, 0, 0);
		}

		/// <summary>
		/// Returns a non-null EDSMasterFull even when the item has no row; only the six fields read
		/// below are set, and the last row wins.
		/// </summary>
		private EDSMasterFull GetItemConfiguration(long itemCode)
		{
			SqlCommand command = null;
			EDSMasterFull config = null;
			try
			{
				command = this.CreateCommand(QueryHelperForSqlServer.GetItemConfiguration());
				this.AddInParameter(command, "@itemCode", SqlDbType.Int, itemCode);
				config = new EDSMasterFull();
				using (SqlDataReader reader = this.ExecuteReader(command))
				{
					while (reader.Read())
					{
						config.CM1 = this.GetValue<int>(reader, "CM1");
						config.CM2 = this.GetValue<int>(reader, "CM2");
						config.CM8 = this.GetValue<int>(reader, "CM8");
						config.HsnCode = this.GetValue<string>(reader, "HSNCode");
						config.SeNo = this.GetValue<string>(reader, "SENO");
						config.I9 = this.GetValue<short>(reader, "I9");
					}
				}
			}
			finally
			{
				this.DropCommand(command, true);
			}
			return config;
		}

		/// <summary>
		/// Adds the opening balance, taken up to the day before the financial year starts, to the
		/// sum of all Amount rows from BalanceOnly. For example, an opening of 500 plus rows 200
		/// and -50 gives 650.
		/// </summary>
		private double GetAccountClosingBalance(long accCode)
		{
			SqlCommand command = null;
			double subCash = 0;
			double actualCash = 0;
			double transCash = 0;
			try
			{
				// The year's start date is fetched before the connection is switched. The switch
				// points this instance at that year's database, and the change stays in effect for
				// later calls.
				DateTime fyStartDate = this.GetFinancialYearStartDate(this.GetFinancialYear());
				this.SetConnectionString(this.GetDatabase(this.GetFinancialYear()));
				transCash = GetAccountClosingBalanceMain(accCode, fyStartDate.AddDays(-1));
				command = this.CreateCommand(QueryHelperForSqlServer.BalanceOnly(accCode));
				using (SqlDataReader reader = this.ExecuteReader(command))
				{
					while (reader.Read())
					{
						subCash = subCash + this.GetValue<Double>(reader, "Amount");
					}
					actualCash = transCash + subCash;
				}
			}
			finally
			{
				this.DropCommand(command, true);
			}
			return actualCash;
		}

		/// <summary>
		/// Returns the query's boolean scalar as is; the meaning of true depends on the query.
		/// </summary>
		private bool IsMasterDeActivated(byte type, long code)
		{
			SqlCommand command = null;
			bool isActive;
			try
			{
				command = this.CreateCommand(QueryHelperForSqlServer.IsMasterDeActivated());
				this.AddInParameter(command, "@type", SqlDbType.SmallInt, type);
				this.AddInParameter(command, "@code", SqlDbType.Int, code);
				isActive = this.ExecuteScalar<bool>(command);
			}
			finally
			{
				this.DropCommand(command, true);
			}
			return isActive;
		}

		/// <summary>
		/// Returns the scalar print name for the master with this type and code.
		/// </summary>
		private string GetMasterPrintName(byte type, long code)
		{
			SqlCommand command = null;
			string name = string.Empty;
			try
			{
				command = this.CreateCommand(QueryHelperForSqlServer.GetMasterPrintName());
				this.AddInParameter(command, "@type", SqlDbType.SmallInt, type);
				this.AddInParameter(command, "@code", SqlDbType.Int, code);
				name = this.ExecuteScalar<string>(command);
			}
			finally
			{
				this.DropCommand(command, true);
			}
			return name;
		}
		#endregion
	}
}
