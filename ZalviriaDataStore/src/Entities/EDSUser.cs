/*
 * Carries a username and a password as two settable strings; both are null until assigned.
 */
namespace Zalviria.Data.Store.Entities
{
    public class EDSUser
    {
        private string _Username;
        private string _Password;

        public EDSUser()
        {
        }

        public string Username { get { return _Username; } set { _Username = value; } }
        public string Password { get { return _Password; } set { _Password = value; } }
    }
}
