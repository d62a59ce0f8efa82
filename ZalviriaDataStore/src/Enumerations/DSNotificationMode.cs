/*
 * None is 0, Both 1, SMS 2 and Email 3, so Both precedes the single modes.
 */
namespace Zalviria.Data.Store.Enumerations{
	public enum DSNotificationMode: byte{
		None,
		Both,
		SMS,
		Email
	}
}
