namespace Zalviria.Data.Store.Enumerations{
	/// <summary>
	/// None is 0, so a default parameter is hidden and supplied from code.
	/// </summary>
	public enum DSParameterType: byte{
		None,//Parameter not visible in UI. Passed from code.
		Open,//Parameter visible in UI, and user can open/close it.
		Fixed//Parameter visible in UI, but its fixed. Cannot be changed.
	}
}
