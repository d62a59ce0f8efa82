namespace Zalviria.Data.Store.Enumerations
{
    // Codes that the Busy query helpers and services write into their SQL. The values are the
    // database codes kept in BusyConstants (the *_MAST, T2_*, H1_*, AG_* and voucher type
    // constants) or the literal numbers that the other engine's copy of the same query uses.
    // Members marked "not stated" have no code anywhere in this code base; they only serve
    // queries that nothing outside this part reaches.

    /// <summary>
    /// Master type of a row of Master1 (BusyConstants *_MAST).
    /// </summary>
    public enum MasterType : byte
    {
        AccountGroup = 1,
        Group = 1,
        Account = 2,
        Accounts = 2,
        Ledger = 2,
        ItemGroup = 5,
        StockGroup = 5,
        Item = 6,
        Stock = 6,
        StockItem = 6,
        Unit = 8,
        MaterialCenter = 11,
        MaterialCentre = 11,
        Godown = 11,
        SaleType = 13,
        PurchaseType = 14,
        BrokerMaster = 19,
        Series = 21,
        Division = 24,
        TaxType = 25,
        Executive = 27,
        Contact = 36,
        Country = 55,
        State = 56,
        City = 57,
        VoucherClass = 201,      // not stated
        Vehicle1 = 202,          // not stated
        Vehicle2 = 203,          // not stated
        VoucherClassGroup = 204, // not stated
        PriceListMaster = 205,   // not stated
        Area = 206,              // not stated
        SeriesSE = 207,          // not stated
        SubStatus = 208,         // not stated
        OpenSubStatus = 209,     // not stated
        ClosedSubStatus = 210    // not stated
    }

    /// <summary>
    /// Voucher type of a row of Tran1 (BusyConstants voucher type codes).
    /// </summary>
    public enum VoucherType : byte
    {
        Purchase = 2,
        SaleReturn = 3,
        MaterialReceipt = 4,
        StockTransfer = 5,
        StockJournal = 8,
        Sale = 9,
        Sales = 9,
        SaleVoucher = 9,
        PurchaseReturn = 10,
        MaterialIssue = 11,
        SaleOrder = 12,
        SalesOrder = 12,
        PurchaseOrder = 13,
        Receipt = 14,
        // The post-dated cheque report reads these vouchers; the Access copy of that query uses 14.
        JournalSuspense = 14,
        Contra = 15,
        Journal = 16,
        DebitNote = 17,
        CreditNote = 18,
        Payment = 19,
        CallReceipt = 29,
        // Call report vouchers (BusyConstants VOUCHER_Type_Report).
        Call = 32,
        SE = 32,
        // Not a voucher kept in Tran1: only marks the day book in PrepareMessage.
        DayBook = 250,
        ItemPriceList = 251      // not stated (Tran10)
    }

    /// <summary>
    /// Record type of a row of Tran2 (BusyConstants T2_*).
    /// </summary>
    public enum RecordType : short
    {
        Ledger = 1,
        ACCTransaction = 1,
        Item = 2,
        Stock = 2,
        StockJournal = 2,
        StockBook = 2,
        Normal = 2,
        ItemEntry = 2,
        INVSales = 2,
        BillSundry = 3,
        INVSalesTax = 3,
        INVSaleChallanTax = 3,
        Challan = 4,
        ItemEntryForPurchase = 4,
        INVSaleChallan = 4,
        Bill = 7,
        ItemEntryForSales = 7,
        ACCUnapprovedTransaction = 8,
        INVSalesUnpprovedItem = 9,
        INVSalesUnpprovedTax = 10,
        INVSaleChallanUnpprovedTax = 10,
        INVSaleChallanUnpprovedItem = 15,
        CallTransaction = 30
    }

    /// <summary>
    /// Record type of a row of Help1 (BusyConstants H1_*).
    /// </summary>
    public enum HelpRecordType : short
    {
        User = 1,
        Item = 3,
        Customer = 103,
        Party = 103
    }

    /// <summary>
    /// Record type of a row of Config (BusyConstants CONFIG_*).
    /// </summary>
    public enum ConfigRecordType : byte
    {
        Countainer = 58
    }

    /// <summary>
    /// Account groups the program creates itself (BusyConstants AG_*).
    /// </summary>
    public enum MasterBankCash : byte
    {
        CashAccount = 111,
        BankAccount = 112
    }

    /// <summary>
    /// Approval codes written by the approve and reject methods; the SQL Server copies of those
    /// methods write the same numbers.
    /// </summary>
    public enum ApprovalCode : short
    {
        Pending = 0,
        Approved = 1,
        Master = 1,
        Transaction = 2,
        ApprovedAction = 3,
        RejectedAction = 11
    }

    /// <summary>
    /// Report ids of PrinterReps (BusyConstants *_NOTIFICATION_FORMAT where one matches).
    /// </summary>
    public enum RepID : byte
    {
        Sales = 1,
        Invoice = 1,
        Slip = 1,
        Purchase = 2,
        Receipt = 3,
        Debit = 4,
        Credit = 5,
        SalesDebitCreditNote = 5,
        DeliveryOrder = 6,
        InwardOutwardChallan = 6,
        Order = 8,
        QuotationOrder = 8,
        SalesReturn = 9,
        Payment = 12,
        BankPaymentSlip = 12,
        Contra = 14,             // not stated
        Quotation = 15,          // not stated
        JobOrder = 16,           // not stated
        Voucher = 17,            // not stated
        CCInvoice = 18,          // not stated
        BillAgainstRef = 19,     // not stated
        TrialBalance = 20,       // not stated
        Ledger = 21,             // not stated
        Inventory = 22,          // not stated
        DayBook = 23,            // not stated
        OrderStatus = 24         // not stated
    }
}
