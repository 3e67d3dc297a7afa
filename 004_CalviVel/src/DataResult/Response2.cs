/*
 * Holds a call's outcome: a flag, an error text and code, and a Result of type T; all four are
 * settable.
 */
namespace CalviVel.DataResult
{
    internal class Response2<T>
    {
        public bool Status
        {
            get;
            set;
        }

        public string Error
        {
            get;
            set;
        }

        public string ErrorCode
        {
            get;
            set;
        }

        public T Result
        {
            get;
            set;
        }
    }
}
