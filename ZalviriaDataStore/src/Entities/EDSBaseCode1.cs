/*
 * Abstract base that adds a string Code to EDSBase. It cannot be created directly.
 */
namespace Zalviria.Data.Store.Entities
{
	#region CLASS: EDSBaseCode1
	public abstract class EDSBaseCode1 : EDSBase
	{
		#region PROPERTIES
		private string code;
		public string Code
		{
			get { return code; }
			set { code = value; }
		}

		#endregion
	}
	#endregion CLASS: EDSBaseCode1
}
