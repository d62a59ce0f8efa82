using System;

namespace Zalviria.Data.Store.Enumerations
{
    /// <summary>
    /// Range used for Analysis.
    /// </summary>
    public enum DSAnalysisRange : byte
    {
        /// <summary>
        /// Members take implicit values from 0 in declaration order, so inserting or reordering
        /// members changes the stored numbers of existing ones.
        /// </summary>
        Days,
        MTD,
        YTD
    }

    /// <summary>
    /// Application Type.
    /// </summary>
    public enum DSApplicationType : byte
    {
        Busy,
        Tally
    }

    /// <summary>
    /// Cheque Type. As there is conflict in Class Name.
    /// </summary>
    public enum DSChequeType : byte
    {
        Regular,
        PostDated
    }

    /// <summary>
    /// Status of Bill Payment.
    /// </summary>
    public enum DSBillStatus : byte
    {
        Pending,
        Due,
        Cleared,
        /// <summary>
        /// All is 3 and sits with the real statuses, so code reading stored statuses can meet it as
        /// a value.
        /// </summary>
        All
    }

    /// <summary>
    /// Type of the Database.
    /// </summary>
    public enum DSDatabaseType : byte
    {
        Access,
        SqlServer,
        FileSystem,
        SqlServer_SecurityFile
    }

    /// <summary>
    /// Discount Chart of Accounts type.
    /// </summary>
    public enum DSDiscountType : byte
    {
        Simple,
        Compound,
        /// <summary>
        /// Explicitly 3, so the value 2 has no named member; Simple is 0 and Compound is 1.
        /// </summary>
        NotReqired = 3
    }

    /// <summary>
    /// Style of Sale Price Display.
    /// </summary>
    public enum DSItemSalePrice : byte
    {
        Default,
        LastPartyPrice,
        /// <summary>
        /// Explicitly 5, leaving 2 to 4 unnamed; Default is 0 and LastPartyPrice is 1.
        /// </summary>
        LastSalePrice = 5
    }

    /// <summary>
    /// Type of Notification used.
    /// </summary>
    public enum DSNotificationMode : byte
    {
        None,
        Both,
        SMS,
        Email
    }

    /// <summary>
    /// Status of the Order.
    /// </summary>
    public enum DSOrderStatus : byte
    {
        Pending,
        Due
    }

    /// <summary>
    /// Type of Parameter.
    /// </summary>
    public enum DSParameterType : byte
    {
        None,
        Open,
        Fixed
    }

    public enum DSMasterStatus : byte
    {
        New,
        Failed,
        Synced
    }

    /// <summary>
    /// Price and Discount Structure.
    /// </summary>
    public enum DSPriceAndDiscountStructure
    {
        /// <summary>
        /// Numbering starts at 1, so a default value of 0 matches no named member.
        /// </summary>
        Party_Group_Item_Group_Wise = 1,
        Party_Group_Item_Wise = 2,
        Party_Item_Group_Wise = 3,
        Party_Item_Wise = 4,
        /// <summary>
        /// Mix_Mode is 30, not 5; the gap after Party_Item_Wise is deliberate in the numbering.
        /// </summary>
        Mix_Mode = 30
    }

    /// <summary>
    /// Mode used for pricing.
    /// </summary>
    public enum DSPricingMode : byte
    {
        Default,
        Show_Party_Last_Prices,
        Party_Item_Wise_Structure,
        Item_Quantity_Wise_Structure,
        Multiple_Price_List,
        /// <summary>
        /// Multiple_Price_List is implicitly 4, so this explicit 5 simply continues the sequence.
        /// </summary>
        Last_Item_Price = 5
    }

    public enum DSPricingModeApplicableOn : byte
    {
        Both,
        Discount_Markup,
        Price_MRP,
    }

    /// <summary>
    /// Region Type.
    /// </summary>
    public enum DSRegionType : byte
    {
        Local,
        Inter_State
    }
    
    /// <summary>
    /// Sales Analysis.
    /// </summary>
    public enum DSSalesAnalysis : byte
    {
        Itemwise,
        Partywise
    }

    /// <summary>
    /// Filtering Style for Stock.
    /// </summary>
    public enum DSStockQuantity : byte
    {
        GreaterThanZero,
        EqualsToZero,
        LessThanToZero,
        /// <summary>
        /// All is 3 and follows the three comparison filters.
        /// </summary>
        All
    }

    /// <summary>
    /// Taxation Type.
    /// </summary>
    public enum DSTaxationType : byte
    {
        VoucherWise,
        ItemWise,
        Exempt,
        ZeroRated
    }

    /// <summary>
    /// Unit Type.
    /// </summary>
    public enum DSUnitType : byte
    {
        Main,
        Alt
    }

    /// <summary>
    /// Same members and values as DSMasterStatus: New 0, Failed 1, Synced 2.
    /// </summary>
    public enum DSVoucherStatus : byte
    {
        New,
        Failed,
        Synced
    }
}
