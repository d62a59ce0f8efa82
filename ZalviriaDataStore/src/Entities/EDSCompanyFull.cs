/*
 * Extends EDSCompany with per-company settings: decimal places for amounts and quantities, on/off
 * switches, a discount type and a pricing configuration object. The class only stores these values
 * and nothing here acts on them; all switches start false, both decimal counts start at 0 and the
 * pricing configuration starts null.
 */
#region NameSpaces

using Zalviria.Data.Store.Enumerations;

#endregion

namespace Zalviria.Data.Store.Entities
{
    public class EDSCompanyFull : EDSCompany
    {
        public EDSCompanyFull()
        {
        }

        #region Private Variables

        /// <summary>
        /// A byte, so the value is limited to 0 through 255; no narrower range is checked.
        /// </summary>
        byte m_AmountDecimals;

        bool m_PostDatedCheque;

        bool m_BillAdjustment;

        /// <summary>
        /// Stored separately from BillAdjustment, so this can be true while BillAdjustment is
        /// false; the same holds for EnforceCostCentre and CostCentre.
        /// </summary>
        bool m_EnforceBillAdjustment;

        bool m_CostCentre;

        bool m_EnforceCostCentre;

        byte m_QuantityDecimals;

        bool m_TaxApplicable;

        bool m_MultiGodown;

        DSDiscountType m_DiscountType;
        #endregion

        #region Public Properties

        public byte AmountDecimals { get { return m_AmountDecimals; } set { m_AmountDecimals = value; } }

        public bool PostDatedCheque { get { return m_PostDatedCheque; } set { m_PostDatedCheque = value; } }

        public bool BillAdjustment { get { return m_BillAdjustment; } set { m_BillAdjustment = value; } }

        public bool EnforceBillAdjustment { get { return m_EnforceBillAdjustment; } set { m_EnforceBillAdjustment = value; } }

        public bool CostCentre { get { return m_CostCentre; } set { m_CostCentre = value; } }

        public bool EnforceCostCentre { get { return m_EnforceCostCentre; } set { m_EnforceCostCentre = value; } }

        public byte QuantityDecimals { get { return m_QuantityDecimals; } set { m_QuantityDecimals = value; } }

        public bool TaxApplicable { get { return m_TaxApplicable; } set { m_TaxApplicable = value; } }

        public bool MultiGodown { get { return m_MultiGodown; } set { m_MultiGodown = value; } }

        public DSDiscountType DiscountType { get { return m_DiscountType; } set { m_DiscountType = value; } }

        EDSPricingConfiguration m_PricingConfiguration;

        public EDSPricingConfiguration PricingConfiguration { get { return m_PricingConfiguration; } set { m_PricingConfiguration = value; } }
        #endregion
    }
}
