/*
 * Describes one item line, extending EDSBaseCode with quantities and units, prices, amounts,
 * descriptions, tax and discount objects, and a parameter list. Every property simply stores its
 * value: quantity, price, conversion factor and amounts are never multiplied or converted in this
 * class, so the code that fills a line must keep them consistent. Reference members start as null
 * and numbers at 0.
 */
#region NameSpaces

using System.Collections.Generic;

#endregion

namespace Zalviria.Data.Store.Entities
{
    public class EDSItem : EDSBaseCode
    {
        public EDSItem() { }

        int m_SerialNo;

        public int SerialNo { get { return m_SerialNo; } set { m_SerialNo = value; } }

        double m_Quantity;

        public double Quantity { get { return m_Quantity; } set { m_Quantity = value; } }

        /// <summary>
        /// Stored independently of Quantity and ConversionFactor; setting Quantity does not update
        /// it.
        /// </summary>
        double m_AltQuantity;

        public double AltQuantity { get { return m_AltQuantity; } set { m_AltQuantity = value; } }

        long m_Unit;

        public long Unit { get { return m_Unit; } set { m_Unit = value; } }

        long m_AltUnit;

        public long AltUnit { get { return m_AltUnit; } set { m_AltUnit = value; } }

        double m_Price;

        public double Price { get { return m_Price; } set { m_Price = value; } }
        
        double m_MRPPrice;

        public double MRPPrice { get { return m_MRPPrice; } set { m_MRPPrice = value; } }
        
        double m_AltPrice;

        public double AltPrice { get { return m_AltPrice; } set { m_AltPrice = value; } }

        double m_ConversionFactor;

        public double ConversionFactor { get { return m_ConversionFactor; } set { m_ConversionFactor = value; } }

        /// <summary>
        /// Only a stored flag; it does not switch which of Price or AltPrice is returned, since
        /// each property returns its own field.
        /// </summary>
        bool m_IsAltUnitUsed;

        public bool IsAltUnitUsed { get { return m_IsAltUnitUsed; } set { m_IsAltUnitUsed = value; } }

        double m_Amount;

        public double Amount { get { return m_Amount; } set { m_Amount = value; } }

        /// <summary>
        /// Not computed from Amount and Tax; both amounts keep whatever values were assigned.
        /// </summary>
        double m_AmountWithTax;

        public double AmountWithTax { get { return m_AmountWithTax; } set { m_AmountWithTax = value; } }

        string m_Description1;

        public string Description1 { get { return m_Description1; } set { m_Description1 = value; } }

        string m_Description2;

        public string Description2 { get { return m_Description2; } set { m_Description2 = value; } }

        string m_Description3;

        public string Description3 { get { return m_Description3; } set { m_Description3 = value; } }

        long m_VoucherID;

        public long VoucherID { get { return m_VoucherID; } set { m_VoucherID = value; } }

        long m_MID;

        public long MID
        {
            get { return m_MID; }
            set { m_MID = value; }
        }

        string m_SeNo; 

        public string SeNo { get { return m_SeNo; } set { m_SeNo = value; } }

        string m_HsnCode; 

        public string HsnCode { get { return m_HsnCode; } set { m_HsnCode = value; } }

        long m_TaxCategoryCode;

        public long TaxCategoryCode {
            get { return m_TaxCategoryCode; }
            set { m_TaxCategoryCode = value; }
        }

        EDSItemTax m_Tax;
        public EDSItemTax Tax { get { return m_Tax; } set { m_Tax = value; } }

        EDSDiscount m_Discount;

        public EDSDiscount Discount { get { return m_Discount; } set { m_Discount = value; } }

        /// <summary>
        /// Null until assigned; the constructor creates no empty list.
        /// </summary>
        IList<EDSItemParameter> m_Parameters;
        public IList<EDSItemParameter> Parameters { get { return m_Parameters; } set { m_Parameters = value; } }        
        /// <summary>
        /// Item and unit names are kept as strings beside the numeric Unit value, and nothing here
        /// looks one up from the other.
        /// </summary>
        public string ItemName { get; set; }
        public string ItemPrintName { get; set; }
        public string UnitName { get; set; }
        public string UnitPrintName { get; set; }
    }
}
