namespace Zalviria.BAR.Console.APP.Forms
{
    /// <summary>
    /// How the set editors open the company and SQL Server browsers: View from a backup set's
    /// source (connection plus a choice of companies or databases), ADD from a restore set's
    /// destination (the connection alone).
    /// </summary>
    public enum FormMode
    {
        View,
        ADD
    }
}
