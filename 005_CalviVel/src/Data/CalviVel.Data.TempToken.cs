/*
 * Holds a single temporary token string, null until it is set.
 */
namespace CalviVel.Data
{
    public class TempToken
    {
        private string _tempToken;

        public string tempToken
        {
            get { return _tempToken; }
            set { _tempToken = value; }
        }
    }
}
