/*
 * Builds SQL Server statement text for writing sale, sale order, purchase order, receipt and
 * payment vouchers into the Tran1, Tran2, Tran3, ItemDesc, ItemParamDet, VchGSTSumItemWise and
 * Folio1 tables. Each static method appends a bracketed column list, then a VALUES list of @-named
 * placeholders, to a fresh StringBuilder and returns the text. Nothing here opens a connection,
 * binds a value or runs a command. The caller must attach a parameter for every placeholder in the
 * returned text, so each column list and its placeholder list must keep the same count and order.
 * Some methods add or drop columns when their version string equals "17" or "16", and the Folio1
 * update is a template that needs string.Format first. Each call builds its own StringBuilder, so
 * the methods share no state and need no call order.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
namespace Zalviria.Data.Store.Busy
{
	internal partial class QueryHelperForSqlServer
	{
		/// <summary>
		/// Returns a 33-column Tran2 insert, or 35 columns when version is exactly "17". The test
		/// is an ordinal string comparison, so "17.0", " 17" or null all take the shorter form
		/// without error. For any version it returns the same text as InsertSaleOrderIntoTran2, so
		/// an edit to one column list usually needs checking in the other.
		/// </summary>
		public static string InsertSaleVoucherIntoTran2(string version)
		{
			var q = new StringBuilder();
			// Every fragment begins with spaces, which keeps names apart once appended, because
			// StringBuilder.Append adds no separator of its own.
			q.Append("INSERT INTO [Tran2](");
			q.Append("       [RecType], ");
			q.Append("       [VchCode], ");
			q.Append("       [VchNo], ");
			q.Append("       [VchType], ");
			q.Append("       [VchSeriesCode], ");
			q.Append("       [MasterCode1], ");
			q.Append("       [MasterCode2], ");
			q.Append("       [SrNo], ");
			q.Append("       [Value1], ");
			q.Append("       [Value2], ");
			q.Append("       [Value3], ");
			q.Append("       [D1], ");
			q.Append("       [D2], ");
			q.Append("       [D3], ");
			q.Append("       [D4], ");
			q.Append("       [D5], ");
			q.Append("       [D6], ");
			q.Append("       [D7], ");
			q.Append("       [D8], ");
			q.Append("       [D9], ");
			q.Append("       [D10], ");
			q.Append("       [CM2], ");
			q.Append("       [CM3], ");
			q.Append("       [CM7], ");
			q.Append("       [C1], ");
			q.Append("       [D11], ");
			q.Append("       [D12], ");
			q.Append("       [D14], ");
			// D33 and D34 sit between D14 and D18. The matching block in the VALUES list tests the
			// same condition, so both lists grow by two together. Changing only one test would
			// leave 35 columns against 33 values, or the reverse, and SQL Server rejects the
			// statement.
			if (version == "17")
			{
				q.Append("       [D33], ");
				q.Append("       [D34], ");
			}
			q.Append("       [D18], ");
			q.Append("       [CM1], ");
			q.Append("       [CM4], ");
			q.Append("       [CFMode], ");
			// The Date column is fed from @creationDate, not from a placeholder named after the
			// column, so a caller that binds by column name must use creationDate here.
			q.Append("       [Date]) ");

			// SQL Server pairs placeholders with columns by position. The names only link each
			// placeholder to the caller's SqlParameter, so a reordered line here silently writes
			// values into the wrong columns.
			q.Append("VALUES(");
			q.Append("       @recType, ");
			q.Append("       @vchCode, ");
			q.Append("       @vchNo, ");
			q.Append("       @vchType, ");
			q.Append("       @vchSeriesCode, ");
			q.Append("       @masterCode1, ");
			q.Append("       @masterCode2, ");
			q.Append("       @srNo, ");
			q.Append("       @value1, ");
			q.Append("       @value2, ");
			q.Append("       @value3, ");
			q.Append("       @d1, ");
			q.Append("       @d2, ");
			q.Append("       @d3, ");
			q.Append("       @d4, ");
			q.Append("       @d5, ");
			q.Append("       @d6, ");
			q.Append("       @d7, ");
			q.Append("       @d8, ");
			q.Append("       @d9, ");
			q.Append("       @d10, ");
			q.Append("       @cm2, ");
			q.Append("       @cm3, ");
			q.Append("       @cm7, ");
			q.Append("       @c1, ");
			q.Append("       @d11, ");
			q.Append("       @d12, ");
			q.Append("       @d14, ");
			if (version == "17")
			{
				q.Append("       @d33, ");
				q.Append("       @d34, ");
			}
			q.Append("       @d18, ");
			q.Append("       @cm1, ");
			q.Append("       @cm4, ");
			q.Append("       @cfMode, ");
			q.Append("       @creationDate) ");

			// The result depends only on version, so two calls with equal version strings return
			// equal text.
			return q.ToString();
		}


		/// <summary>
		/// Builds an 18-column Tran3 insert with no version switch. It returns the same text as
		/// InsertReceiptIntoTran3. Unlike the sale order and purchase order Tran3 inserts, it has
		/// no Value2, Value3, Balance1 or NewRefAmount columns, and it lists Method, Type, No and
		/// Value1 before RecType.
		/// </summary>
		public static string InsertSaleIntoTran3()
		{
			var q = new StringBuilder();
			q.Append("INSERT INTO [Tran3](");
			q.Append("       [RefCode], ");
			q.Append("       [Method], ");
			q.Append("       [Type], ");
			q.Append("       [No], ");
			q.Append("       [Value1], ");
			q.Append("       [RecType], ");
			q.Append("       [VchCode], ");
			q.Append("       [VchType], ");
			q.Append("       [MasterCode1], ");
			q.Append("       [MasterCode2], ");
			q.Append("       [RefGrp], ");
			q.Append("       [SrNo], ");
			// Date here binds to @date, while the Tran1 and Tran2 builders feed their Date column
			// from @creationDate, so one voucher needs both values bound across its statements.
			q.Append("       [Date], ");
			q.Append("       [DueDate], ");
			q.Append("       [Status], ");
			q.Append("       [ItemSrNo], ");
			q.Append("       [MfgDate], ");
			q.Append("       [CM1]) ");

			q.Append("VALUES(");
			q.Append("       @refCode, ");
			q.Append("       @method, ");
			q.Append("       @type, ");
			q.Append("       @no, ");
			q.Append("       @value1, ");
			q.Append("       @recType, ");
			q.Append("       @vchCode, ");
			q.Append("       @vchType, ");
			q.Append("       @masterCode1, ");
			q.Append("       @masterCode2, ");
			q.Append("       @refGrp, ");
			q.Append("       @srNo, ");
			q.Append("       @date, ");
			q.Append("       @dueDate, ");
			q.Append("       @status, ");
			q.Append("       @itemSrNo, ");
			q.Append("       @mfgDate, ");
			q.Append("       @cm1) ");

			return q.ToString();
		}


		public static string InsertSaleIntoVchGSTSumItemWise()
		{
			var q = new StringBuilder();
			q.Append("INSERT INTO [VchGSTSumItemWise](");
			q.Append("       [VchCode], ");
			q.Append("       [VchType], ");
			q.Append("       [VchSeriesCode], ");
			q.Append("       [VchNo], ");
			q.Append("       [ItemCode], ");
			q.Append("       [ItemSrNo], ");
			q.Append("       [PartyCode], ");
			q.Append("       [TaxCatCode], ");
			q.Append("       [STPTCode], ");
			q.Append("       [HSNCode], ");
			q.Append("       [SENo], ");
			q.Append("       [PartyStateTinDigit], ");
			q.Append("       [PartyStateCode], ");
			q.Append("       [BDStateTinDigit], ");
			q.Append("       [BDStateCode], ");
			q.Append("       [TaxableAmt], ");
			q.Append("       [TaxRate], ");
			q.Append("       [TaxRate1], ");
			q.Append("       [TaxAmt], ");
			q.Append("       [TaxAmt1], ");
			q.Append("       [LocType], ");
			q.Append("       [ZeroTaxType], ");
			q.Append("       [ActualSaleAmt], ");
			q.Append("       [ItemMainQty], ");
			q.Append("       [ItemAltQty]) ");
			q.Append("VALUES(");
			q.Append("       @vchCode, ");
			q.Append("       @vchType, ");
			q.Append("       @vchSeriesCode, ");
			q.Append("       @vchNo, ");
			q.Append("       @itemCode, ");
			q.Append("       @itemSrNo, ");
			q.Append("       @partyCode, ");
			q.Append("       @taxCatCode, ");
			q.Append("       @stptCode, ");
			q.Append("       @hsnCode, ");
			q.Append("       @seNo, ");
			q.Append("       @partyStateTinDigit, ");
			q.Append("       @partyStateCode, ");
			q.Append("       @bdStateTinDigit, ");
			q.Append("       @bdStateCode, ");
			q.Append("       @taxableAmt, ");
			q.Append("       @taxRate, ");
			q.Append("       @taxRate1, ");
			q.Append("       @taxAmt, ");
			q.Append("       @taxAmt1, ");
			q.Append("       @locType, ");
			q.Append("       @zeroTaxType, ");
			q.Append("       @actualSaleAmt, ");
			q.Append("       @itemMainQty, ");
			q.Append("       @itemAltQty) ");

			return q.ToString();
		}


		public static string InsertSaleIntoItemDesc()
		{
			var q = new StringBuilder();
			q.Append("INSERT INTO [ItemDesc](");
			q.Append("       [VchCode], ");
			q.Append("       [SrNo], ");
			q.Append("       [Desc1], ");
			q.Append("       [Desc2], ");
			q.Append("       [Desc3]) ");
			q.Append("VALUES(");
			q.Append("       @vchCode, ");
			q.Append("       @itemSerialNo, ");
			q.Append("       @desc1, ");
			q.Append("       @desc2, ");
			q.Append("       @desc3) ");

			return q.ToString();
		}


		public static string UpdateAmountIntoFolio()
		{
			var q = new StringBuilder();
			q.Append("UPDATE [Folio1] SET");
			// Both uses of {0} name the same column, so the value is incremented in place rather
			// than replaced. Running the statement twice adds the amount twice. A NULL in that
			// column stays NULL, since NULL plus a number is NULL in SQL Server.
			q.Append("       [D{0}] = [D{0}] + @value ");
			q.Append("WHERE");
			// If {1} is empty, the result is IN (), which SQL Server rejects as a syntax error, so
			// the caller needs at least one code. Any literal brace added to this template would
			// have to be doubled, or string.Format throws a FormatException.
			q.Append(" MasterCode IN ({1}) ");

			return q.ToString();
		}


		public static string InsertSaleOrderIntoTran1()
		{
			var q = new StringBuilder();
			// The space after the opening parenthesis does not change how SQL Server parses the
			// statement.
			q.Append("INSERT INTO [Tran1]( ");
			q.Append("       [VchCode], ");
			q.Append("       [VchNo], ");
			q.Append("       [AutoVchNo], ");
			q.Append("       [VchType], ");
			q.Append("       [VchSeriesCode], ");
			q.Append("       [MasterCode1], ");
			q.Append("       [MasterCode2], ");
			q.Append("       [CM1], ");
			q.Append("       [VchAmtBaseCur], ");
			q.Append("       [OrgVchAmtBaseCur], ");
			q.Append("       [Stamp], ");
			q.Append("       [Status], ");
			q.Append("       [CreatedBy], ");
			q.Append("       [CreationTime], ");
			q.Append("       [Date], ");
			q.Append("       [StockUpdationDate]) ");

			q.Append("VALUES(");
			q.Append("       @vchCode, ");
			q.Append("       @vchNo, ");
			q.Append("       @autoVchNo, ");
			q.Append("       @vchType, ");
			q.Append("       @vchSeriesCode, ");
			q.Append("       @masterCode1, ");
			q.Append("       @masterCode2, ");
			q.Append("       @cm1, ");
			q.Append("       @vchAmtBaseCur, ");
			q.Append("       @orgVchAmtBaseCur, ");
			q.Append("       @stamp, ");
			q.Append("       @status, ");
			q.Append("       @createdBy, ");
			q.Append("       @creationTime, ");
			q.Append("       @creationDate, ");
			q.Append("       @stockUpdationDate) ");

			return q.ToString();
		}


		/// <summary>
		/// For any version this returns exactly the text of InsertSaleVoucherIntoTran2: 33 columns
		/// normally and 35 when version equals "17".
		/// </summary>
		public static string InsertSaleOrderIntoTran2(string version)
		{
			var q = new StringBuilder();
			q.Append("INSERT INTO [Tran2](");
			q.Append("       [RecType], ");
			q.Append("       [VchCode], ");
			q.Append("       [VchNo], ");
			q.Append("       [VchType], ");
			q.Append("       [VchSeriesCode], ");
			q.Append("       [MasterCode1], ");
			q.Append("       [MasterCode2], ");
			q.Append("       [SrNo], ");
			q.Append("       [Value1], ");
			q.Append("       [Value2], ");
			q.Append("       [Value3], ");
			q.Append("       [D1], ");
			q.Append("       [D2], ");
			q.Append("       [D3], ");
			q.Append("       [D4], ");
			q.Append("       [D5], ");
			q.Append("       [D6], ");
			q.Append("       [D7], ");
			q.Append("       [D8], ");
			q.Append("       [D9], ");
			q.Append("       [D10], ");
			q.Append("       [CM2], ");
			q.Append("       [CM3], ");
			q.Append("       [CM7], ");
			q.Append("       [C1], ");
			q.Append("       [D11], ");
			q.Append("       [D12], ");
			q.Append("       [D14], ");
			if (version == "17")
			{
				q.Append("       [D33], ");
				q.Append("       [D34], ");
			}
			q.Append("       [D18], ");
			q.Append("       [CM1], ");
			q.Append("       [CM4], ");
			q.Append("       [CFMode], ");
			q.Append("       [Date]) ");

			q.Append("VALUES(");
			q.Append("       @recType, ");
			q.Append("       @vchCode, ");
			q.Append("       @vchNo, ");
			q.Append("       @vchType, ");
			q.Append("       @vchSeriesCode, ");
			q.Append("       @masterCode1, ");
			q.Append("       @masterCode2, ");
			q.Append("       @srNo, ");
			q.Append("       @value1, ");
			q.Append("       @value2, ");
			q.Append("       @value3, ");
			q.Append("       @d1, ");
			q.Append("       @d2, ");
			q.Append("       @d3, ");
			q.Append("       @d4, ");
			q.Append("       @d5, ");
			q.Append("       @d6, ");
			q.Append("       @d7, ");
			q.Append("       @d8, ");
			q.Append("       @d9, ");
			q.Append("       @d10, ");
			q.Append("       @cm2, ");
			q.Append("       @cm3, ");
			q.Append("       @cm7, ");
			q.Append("       @c1, ");
			q.Append("       @d11, ");
			q.Append("       @d12, ");
			q.Append("       @d14, ");
			// This test must match the one guarding D33 and D34 in the column list. With version
			// "17" each list gains two entries, giving 35 columns and 35 placeholders.
			if (version == "17")
			{
				q.Append("       @d33, ");
				q.Append("       @d34, ");
			}
			q.Append("       @d18, ");
			q.Append("       @cm1, ");
			q.Append("       @cm4, ");
			q.Append("       @cfMode, ");
			q.Append("       @creationDate) ");

			return q.ToString();
		}


		/// <summary>
		/// Builds a 22-column Tran3 insert, identical to InsertPurchaseOrderIntoTran3. Beyond the
		/// sale Tran3 columns it also writes Value2, Value3, Balance1 and NewRefAmount, and it
		/// lists RecType second.
		/// </summary>
		public static string InsertSaleOrderIntoTran3()
		{
			var q = new StringBuilder();
			q.Append("INSERT INTO [Tran3](");
			q.Append("       [RefCode], ");
			q.Append("       [RecType], ");
			q.Append("       [Method], ");
			q.Append("       [VchCode], ");
			q.Append("       [VchType], ");
			q.Append("       [MasterCode1], ");
			q.Append("       [MasterCode2], ");
			q.Append("       [RefGrp], ");
			q.Append("       [SrNo], ");
			q.Append("       [Date], ");
			q.Append("       [DueDate], ");
			q.Append("       [No], ");
			q.Append("       [Status], ");
			q.Append("       [Type], ");
			q.Append("       [Value1], ");
			q.Append("       [Value2], ");
			q.Append("       [Value3], ");
			q.Append("       [Balance1], ");
			q.Append("       [ItemSrNo], ");
			q.Append("       [MfgDate], ");
			q.Append("       [CM1], ");
			q.Append("       [NewRefAmount]) ");

			q.Append("VALUES(");
			q.Append("       @refCode, ");
			q.Append("       @recType, ");
			q.Append("       @method, ");
			q.Append("       @vchCode, ");
			q.Append("       @vchType, ");
			q.Append("       @masterCode1, ");
			q.Append("       @masterCode2, ");
			q.Append("       @refGrp, ");
			q.Append("       @srNo, ");
			q.Append("       @date, ");
			q.Append("       @dueDate, ");
			q.Append("       @no, ");
			q.Append("       @status, ");
			q.Append("       @type, ");
			q.Append("       @value1, ");
			q.Append("       @value2, ");
			q.Append("       @value3, ");
			q.Append("       @balance1, ");
			q.Append("       @itemSrNo, ");
			q.Append("       @mfgDate, ");
			q.Append("       @cm1, ");
			q.Append("       @newRefAmount) ");

			return q.ToString();
		}


		public static string InsertSaleOrderIntoItemDesc()
		{
			var q = new StringBuilder();
			q.Append("INSERT INTO [ItemDesc](");
			q.Append("       [VchCode], ");
			q.Append("       [SrNo], ");
			q.Append("       [Desc1], ");
			q.Append("       [Desc2], ");
			q.Append("       [Desc3]) ");
			q.Append("VALUES(");
			q.Append("       @vchCode, ");
			q.Append("       @itemSerialNo, ");
			q.Append("       @desc1, ");
			q.Append("       @desc2, ");
			q.Append("       @desc3) ");

			return q.ToString();
		}


		/// <summary>
		/// Builds the item parameter detail insert. Versions "17" and "16" produce the same text,
		/// adding D6 through D9 for 25 columns. Any other value, including null, writes only D6,
		/// for 22 columns. Each branch closes the column list itself, so any new branch must end
		/// its last fragment with ") ".
		/// </summary>
		public static string InsertIntoItemParamDet(string version)
		{
			var q = new StringBuilder();
			q.Append("INSERT INTO [ItemParamDet](");
			q.Append("       [Date], ");
			q.Append("       [VchType], ");
			q.Append("       [VchCode], ");
			q.Append("       [VchNo], ");
			q.Append("       [MCCode], ");
			q.Append("       [RecType], ");
			// Here columns take differently named placeholders. VchItemSN takes @itemSerialNo and
			// SrNo takes @serialNo. C1 to C3 take @p1Value to @p3Value, and C6 to C8 take @p1Alias
			// to @p3Alias. CM1 takes @partyCode, Value1 and Value2 take the two quantities, D1 and
			// D2 the two prices, and D5 the amount.
			q.Append("       [VchItemSN], ");
			q.Append("       [ItemCode], ");
			q.Append("       [SrNo], ");
			q.Append("       [C1], ");
			q.Append("       [C2], ");
			q.Append("       [C3], ");
			q.Append("       [C6], ");
			q.Append("       [C7], ");
			q.Append("       [C8], ");
			q.Append("       [CM1], ");
			q.Append("       [Value1], ");
			q.Append("       [Value2], ");
			q.Append("       [D1], ");
			q.Append("       [D2], ");
			q.Append("       [D5], ");
			if (version == "17")
			{
				q.Append("       [D6], ");
				q.Append("       [D7], ");
				q.Append("       [D8], ");
				q.Append("       [D9]) ");
			}
			else if (version == "16")
			{
				q.Append("       [D6], ");
				q.Append("       [D7], ");
				q.Append("       [D8], ");
				q.Append("       [D9]) ");
			}
			else
			{
				q.Append("       [D6]) ");
			}

			// The version test is repeated for the VALUES list, and both tests must stay in step.
			// For "17" each list holds 25 entries; for a value such as "15" each holds 22.
			q.Append("VALUES(");
			q.Append("       @date, ");
			q.Append("       @vchType, ");
			q.Append("       @vchCode, ");
			q.Append("       @vchNo, ");
			q.Append("       @mcCode, ");
			q.Append("       @recType, ");
			q.Append("       @itemSerialNo, ");
			q.Append("       @itemCode, ");
			q.Append("       @serialNo, ");
			q.Append("       @p1Value, ");
			q.Append("       @p2Value, ");
			q.Append("       @p3Value, ");
			q.Append("       @p1Alias, ");
			q.Append("       @p2Alias, ");
			q.Append("       @p3Alias, ");
			q.Append("       @partyCode, ");
			q.Append("       @quantity, ");
			q.Append("       @altQuantity, ");
			q.Append("       @price, ");
			q.Append("       @altPrice, ");
			q.Append("       @amount, ");
			if (version == "17")
			{
				q.Append("       @d6, ");
				q.Append("       @d7, ");
				q.Append("       @d8, ");
				q.Append("       @d9) ");
			}
			else if (version == "16")
			{
				q.Append("       @d6, ");
				q.Append("       @d7, ");
				q.Append("       @d8, ");
				q.Append("       @d9) ");
			}
			else
			{
				q.Append("       @d6) ");
			}

			return q.ToString();
		}


		/// <summary>
		/// Same 16 columns and placeholders as InsertSaleOrderIntoTran1, including the three
		/// separately bound time values.
		/// </summary>
		public static string InsertPurchaseOrderIntoTran1()
		{
			var q = new StringBuilder();
			q.Append("INSERT INTO [Tran1]( ");
			q.Append("       [VchCode], ");
			q.Append("       [VchNo], ");
			q.Append("       [AutoVchNo], ");
			q.Append("       [VchType], ");
			q.Append("       [VchSeriesCode], ");
			q.Append("       [MasterCode1], ");
			q.Append("       [MasterCode2], ");
			q.Append("       [CM1], ");
			q.Append("       [VchAmtBaseCur], ");
			q.Append("       [OrgVchAmtBaseCur], ");
			q.Append("       [Stamp], ");
			q.Append("       [Status], ");
			q.Append("       [CreatedBy], ");
			q.Append("       [CreationTime], ");
			q.Append("       [Date], ");
			q.Append("       [StockUpdationDate]) ");

			q.Append("VALUES(");
			q.Append("       @vchCode, ");
			q.Append("       @vchNo, ");
			q.Append("       @autoVchNo, ");
			q.Append("       @vchType, ");
			q.Append("       @vchSeriesCode, ");
			q.Append("       @masterCode1, ");
			q.Append("       @masterCode2, ");
			q.Append("       @cm1, ");
			q.Append("       @vchAmtBaseCur, ");
			q.Append("       @orgVchAmtBaseCur, ");
			q.Append("       @stamp, ");
			q.Append("       @status, ");
			q.Append("       @createdBy, ");
			q.Append("       @creationTime, ");
			q.Append("       @creationDate, ");
			q.Append("       @stockUpdationDate) ");

			return q.ToString();
		}


		/// <summary>
		/// Builds a 26-column Tran2 insert that takes no version argument, so its text never
		/// changes. Compared with the sale Tran2 insert, its D columns stop at D8, it omits CM7,
		/// C1, D11, D12, D14 and D18, and it adds D26 between CM3 and CM1.
		/// </summary>
		public static string InsertPurchaseOrderIntoTran2()
		{
			var q = new StringBuilder();
			q.Append("INSERT INTO [Tran2](");
			q.Append("       [RecType], ");
			q.Append("       [VchCode], ");
			q.Append("       [VchNo], ");
			q.Append("       [VchType], ");
			q.Append("       [VchSeriesCode], ");
			q.Append("       [MasterCode1], ");
			q.Append("       [MasterCode2], ");
			q.Append("       [SrNo], ");
			q.Append("       [Value1], ");
			q.Append("       [Value2], ");
			q.Append("       [Value3], ");
			q.Append("       [D1], ");
			q.Append("       [D2], ");
			q.Append("       [D3], ");
			q.Append("       [D4], ");
			q.Append("       [D5], ");
			q.Append("       [D6], ");
			q.Append("       [D7], ");
			q.Append("       [D8], ");
			q.Append("       [CM2], ");
			q.Append("       [CM3], ");
			q.Append("       [D26], ");
			q.Append("       [CM1], ");
			q.Append("       [CM4], ");
			q.Append("       [CFMode], ");
			// As in the other Tran2 inserts, Date is filled from @creationDate.
			q.Append("       [Date]) ");

			q.Append("VALUES(");
			q.Append("       @recType, ");
			q.Append("       @vchCode, ");
			q.Append("       @vchNo, ");
			q.Append("       @vchType, ");
			q.Append("       @vchSeriesCode, ");
			q.Append("       @masterCode1, ");
			q.Append("       @masterCode2, ");
			q.Append("       @srNo, ");
			q.Append("       @value1, ");
			q.Append("       @value2, ");
			q.Append("       @value3, ");
			q.Append("       @d1, ");
			q.Append("       @d2, ");
			q.Append("       @d3, ");
			q.Append("       @d4, ");
			q.Append("       @d5, ");
			q.Append("       @d6, ");
			q.Append("       @d7, ");
			q.Append("       @d8, ");
			q.Append("       @cm2, ");
			q.Append("       @cm3, ");
			q.Append("       @d26, ");
			q.Append("       @cm1, ");
			q.Append("       @cm4, ");
			q.Append("       @cfMode, ");
			q.Append("       @creationDate) ");

			return q.ToString();
		}


		public static string InsertPurchaseOrderIntoTran3()
		{
			var q = new StringBuilder();
			q.Append("INSERT INTO [Tran3](");
			q.Append("       [RefCode], ");
			q.Append("       [RecType], ");
			q.Append("       [Method], ");
			q.Append("       [VchCode], ");
			q.Append("       [VchType], ");
			q.Append("       [MasterCode1], ");
			q.Append("       [MasterCode2], ");
			q.Append("       [RefGrp], ");
			q.Append("       [SrNo], ");
			q.Append("       [Date], ");
			q.Append("       [DueDate], ");
			q.Append("       [No], ");
			q.Append("       [Status], ");
			q.Append("       [Type], ");
			q.Append("       [Value1], ");
			q.Append("       [Value2], ");
			q.Append("       [Value3], ");
			q.Append("       [Balance1], ");
			q.Append("       [ItemSrNo], ");
			q.Append("       [MfgDate], ");
			q.Append("       [CM1], ");
			q.Append("       [NewRefAmount]) ");

			q.Append("VALUES(");
			q.Append("       @refCode, ");
			q.Append("       @recType, ");
			q.Append("       @method, ");
			q.Append("       @vchCode, ");
			q.Append("       @vchType, ");
			q.Append("       @masterCode1, ");
			q.Append("       @masterCode2, ");
			q.Append("       @refGrp, ");
			q.Append("       @srNo, ");
			q.Append("       @date, ");
			q.Append("       @dueDate, ");
			q.Append("       @no, ");
			q.Append("       @status, ");
			q.Append("       @type, ");
			q.Append("       @value1, ");
			q.Append("       @value2, ");
			q.Append("       @value3, ");
			q.Append("       @balance1, ");
			q.Append("       @itemSrNo, ");
			q.Append("       @mfgDate, ");
			q.Append("       @cm1, ");
			q.Append("       @newRefAmount) ");

			return q.ToString();
		}


		public static string InsertPurchaseOrderIntoItemDesc()
		{
			var q = new StringBuilder();
			q.Append("INSERT INTO [ItemDesc](");
			q.Append("       [VchCode], ");
			q.Append("       [SrNo], ");
			q.Append("       [Desc1], ");
			q.Append("       [Desc2], ");
			q.Append("       [Desc3]) ");
			q.Append("VALUES(");
			q.Append("       @vchCode, ");
			q.Append("       @itemSerialNo, ");
			q.Append("       @desc1, ");
			q.Append("       @desc2, ");
			q.Append("       @desc3) ");

			return q.ToString();
		}


		public static string InsertPurchaseOrderIntoItemParamDet(string version)
		{
			var q = new StringBuilder();
			q.Append("INSERT INTO [ItemParamDet](");
			q.Append("       [Date], ");
			q.Append("       [VchType], ");
			q.Append("       [VchCode], ");
			q.Append("       [VchNo], ");
			q.Append("       [MCCode], ");
			q.Append("       [RecType], ");
			q.Append("       [VchItemSN], ");
			q.Append("       [ItemCode], ");
			q.Append("       [SrNo], ");
			q.Append("       [C1], ");
			q.Append("       [C2], ");
			q.Append("       [C3], ");
			q.Append("       [C6], ");
			q.Append("       [C7], ");
			q.Append("       [C8], ");
			q.Append("       [Value1], ");
			q.Append("       [Value2], ");
			q.Append("       [D1], ");
			q.Append("       [D2], ");
			q.Append("       [D5], ");
			if (version == "17")
			{
				q.Append("       [D6], ");
				q.Append("       [D7], ");
				q.Append("       [D8], ");
				q.Append("       [D9]) ");
			}
			else if (version == "16")
			{
				q.Append("       [D6], ");
				q.Append("       [D7], ");
				q.Append("       [D8], ");
				q.Append("       [D9]) ");
			}
			else
			{
				q.Append("       [D6]) ");
			}

			q.Append("VALUES(");
			q.Append("       @date, ");
			q.Append("       @vchType, ");
			q.Append("       @vchCode, ");
			q.Append("       @vchNo, ");
			q.Append("       @mcCode, ");
			q.Append("       @recType, ");
			q.Append("       @itemSerialNo, ");
			q.Append("       @itemCode, ");
			q.Append("       @serialNo, ");
			q.Append("       @p1Value, ");
			q.Append("       @p2Value, ");
			q.Append("       @p3Value, ");
			q.Append("       @p1Alias, ");
			q.Append("       @p2Alias, ");
			q.Append("       @p3Alias, ");
			q.Append("       @quantity, ");
			q.Append("       @altQuantity, ");
			q.Append("       @price, ");
			q.Append("       @altPrice, ");
			q.Append("       @amount, ");
			// This test must stay in step with the column-list test above, or the counts differ
			// and the insert fails, for example 24 columns against 21 values.
			if (version == "17")
			{
				q.Append("       @d6, ");
				q.Append("       @d7, ");
				q.Append("       @d8, ");
				q.Append("       @d9) ");
			}
			else if (version == "16")
			{
				q.Append("       @d6, ");
				q.Append("       @d7, ");
				q.Append("       @d8, ");
				q.Append("       @d9) ");
			}
			else
			{
				q.Append("       @d6) ");
			}

			return q.ToString();
		}


		/// <summary>
		/// Builds a 15-column Tran1 insert with the same text as InsertPaymentIntoTran1. Compared
		/// with the order headers, it adds TranType, drops MasterCode2 and CM1, and places
		/// StockUpdationDate before Date.
		/// </summary>
		public static string InsertReceiptIntoTran1()
		{
			var q = new StringBuilder();
			q.Append("INSERT INTO [Tran1](");
			q.Append("       [VchCode], ");
			q.Append("       [VchNo], ");
			q.Append("       [AutoVchNo], ");
			q.Append("       [VchType], ");
			q.Append("       [VchSeriesCode], ");
			q.Append("       [MasterCode1], ");
			q.Append("       [VchAmtBaseCur], ");
			q.Append("       [OrgVchAmtBaseCur], ");
			q.Append("       [TranType], ");
			q.Append("       [StockUpdationDate], ");
			q.Append("       [Stamp], ");
			q.Append("       [Status], ");
			q.Append("       [CreatedBy], ");
			q.Append("       [CreationTime], ");
			q.Append("       [Date]) ");

			q.Append("VALUES(");
			q.Append("       @vchCode, ");
			q.Append("       @vchNo, ");
			q.Append("       @autoVchNo, ");
			q.Append("       @vchType, ");
			q.Append("       @vchSeriesCode, ");
			q.Append("       @masterCode1, ");
			q.Append("       @vchAmtBaseCur, ");
			q.Append("       @orgVchAmtBaseCur, ");
			q.Append("       @tranType, ");
			q.Append("       @stockUpdationDate, ");
			q.Append("       @stamp, ");
			q.Append("       @status, ");
			q.Append("       @createdBy, ");
			q.Append("       @creationTime, ");
			q.Append("       @creationDate) ");

			return q.ToString();
		}


		public static string InsertReceiptIntoTran2()
		{
			var q = new StringBuilder();
			q.Append("INSERT INTO [Tran2](");
			// These fragments end in a comma with no trailing space. The leading spaces of the
			// next fragment still keep the names separate.
			q.Append("       [RecType],");
			q.Append("       [TranType],");
			q.Append("       [VchCode],");
			q.Append("       [VchNo],");
			q.Append("       [VchType],");
			q.Append("       [VchSeriesCode],");
			q.Append("       [MasterCode1],");
			q.Append("       [SrNo],");
			q.Append("       [ShortNar],");
			q.Append("       [Value1],");
			q.Append("       [CashFlow], ");
			q.Append("       [Date]) ");

			q.Append("VALUES(");
			q.Append("       @recType, ");
			q.Append("       @tranType, ");
			q.Append("       @vchCode, ");
			q.Append("       @vchNo, ");
			q.Append("       @vchType, ");
			q.Append("       @vchSeriesCode, ");
			q.Append("       @masterCode1, ");
			q.Append("       @srNo, ");
			q.Append("       @shortNarration, ");
			q.Append("       @value1, ");
			q.Append("       @cashFlow, ");
			q.Append("       @creationDate) ");

			return q.ToString();
		}


		public static string InsertReceiptIntoTran3()
		{
			var q = new StringBuilder();
			q.Append("INSERT INTO [Tran3](");
			q.Append("       [RefCode], ");
			q.Append("       [Method], ");
			q.Append("       [Type], ");
			q.Append("       [No], ");
			q.Append("       [Value1], ");
			q.Append("       [RecType], ");
			q.Append("       [VchCode], ");
			q.Append("       [VchType], ");
			q.Append("       [MasterCode1], ");
			q.Append("       [MasterCode2], ");
			q.Append("       [RefGrp], ");
			q.Append("       [SrNo], ");
			q.Append("       [Date], ");
			q.Append("       [DueDate], ");
			q.Append("       [Status], ");
			q.Append("       [ItemSrNo], ");
			q.Append("       [MfgDate], ");
			q.Append("       [CM1]) ");

			q.Append("VALUES(");
			q.Append("       @refCode, ");
			q.Append("       @method, ");
			q.Append("       @type, ");
			q.Append("       @no, ");
			q.Append("       @value1, ");
			q.Append("       @recType, ");
			q.Append("       @vchCode, ");
			q.Append("       @vchType, ");
			q.Append("       @masterCode1, ");
			q.Append("       @masterCode2, ");
			q.Append("       @refGrp, ");
			q.Append("       @srNo, ");
			q.Append("       @date, ");
			q.Append("       @dueDate, ");
			q.Append("       @status, ");
			q.Append("       @itemSrNo, ");
			q.Append("       @mfgDate, ");
			q.Append("       @cm1) ");

			return q.ToString();
		}


		/// <summary>
		/// Uses the same 15 columns and placeholders as InsertReceiptIntoTran1. Because the
		/// statement text is the same for receipts and payments, whatever sets the two apart must
		/// come from the bound values.
		/// </summary>
		public static string InsertPaymentIntoTran1()
		{
			var q = new StringBuilder();
			q.Append("INSERT INTO [Tran1](");
			q.Append("       [VchCode], ");
			q.Append("       [VchNo], ");
			q.Append("       [AutoVchNo], ");
			q.Append("       [VchType], ");
			q.Append("       [VchSeriesCode], ");
			q.Append("       [MasterCode1], ");
			q.Append("       [VchAmtBaseCur], ");
			q.Append("       [OrgVchAmtBaseCur], ");
			q.Append("       [TranType], ");
			q.Append("       [StockUpdationDate], ");
			q.Append("       [Stamp], ");
			q.Append("       [Status], ");
			q.Append("       [CreatedBy], ");
			q.Append("       [CreationTime], ");
			q.Append("       [Date]) ");

			q.Append("VALUES(");
			q.Append("       @vchCode, ");
			q.Append("       @vchNo, ");
			q.Append("       @autoVchNo, ");
			q.Append("       @vchType, ");
			q.Append("       @vchSeriesCode, ");
			q.Append("       @masterCode1, ");
			q.Append("       @vchAmtBaseCur, ");
			q.Append("       @orgVchAmtBaseCur, ");
			q.Append("       @tranType, ");
			q.Append("       @stockUpdationDate, ");
			q.Append("       @stamp, ");
			q.Append("       @status, ");
			q.Append("       @createdBy, ");
			q.Append("       @creationTime, ");
			q.Append("       @creationDate) ");

			return q.ToString();
		}
	}
}
