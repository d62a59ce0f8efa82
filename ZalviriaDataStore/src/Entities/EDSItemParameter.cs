/*
 * Holds one line's serial number, main and alternate quantity and price, conversion factor,
 * amount, ItemID and MID, plus three named parameters.
 */
namespace Zalviria.Data.Store.Entities
{
	public class EDSItemParameter
	{
	  public int SerialNo { get; set; }
	  public double Quantity { get; set; }
	  public double AltQuantity { get; set; }
	  public double Price { get; set; }
	  public double AltPrice { get; set; }
    public double ConversionFactor { get; set; }
	  public double Amount { get; set; }

    public long ItemID { get; set; }
    
    public long MID { get; set; }

    /// <summary>
    /// Three name, alias and value string triples, declared as public fields, unlike the properties
    /// above.
    /// </summary>
    public string P1Name;
    public string P1Alias;
    public string P1Value;

    public string P2Name;
    public string P2Alias;
    public string P2Value;

    public string P3Name;
    public string P3Alias;
    public string P3Value;
  }
}
