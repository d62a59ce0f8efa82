/*
 * Carries one discount record: a price, an alternate price, a difference price, a discount figure,
 * a DSDiscountType, a string Value and a long Code. Every field is a plain stored value. Nothing
 * here computes DiffPrice from Price and AltPrice or applies Discount to any price, so the caller
 * must set any such relation.
 */
using System;
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Entities
{
    public class EDSDiscount
    {
        #region Member Variables

		private double _Price;
        private double _AltPrice;
        private double _DiffPrice;
        private double _Discount;
        private DSDiscountType _Type;
        /// <summary>
        /// Value is a string kept alongside the numeric Discount. It starts null and is not parsed
        /// or checked here.
        /// </summary>
        private string _Value;
		private long _Code;

        #endregion

        #region Constructor

        public EDSDiscount()
        {
        }

        #endregion

        #region Public Properties

        public double Price
        {
            get { return _Price; }
            set { _Price = value; }
        }

        public double AltPrice
        {
            get { return _AltPrice; }
            set { _AltPrice = value; }
        }

        public double DiffPrice
        {
            get { return _DiffPrice; }
            set { _DiffPrice = value; }
        }

        public double Discount
        {
            get { return _Discount; }
            set { _Discount = value; }
        }

        public DSDiscountType Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        public string Value
        {
            get { return _Value; }
            set { _Value = value; }
        }

        public long Code
		{
			get { return _Code; }
			set { _Code = value; }
		}

        #endregion
    }
}
