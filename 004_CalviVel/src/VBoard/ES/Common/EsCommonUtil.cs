using System;
using System.Threading.Tasks;

namespace VBoard.ES.Common
{
    /// <summary>
    /// Runs named service calls one after another, off the UI thread; a call that fails reports
    /// its message to its error handler.
    /// </summary>
    public class EsCommonUtil
    {
        public static EsCommonUtil Instance { get; } = new EsCommonUtil();

        private readonly object locker = new object();
        private Task last = Task.FromResult(0);

        public void AddMethodToActionQueue(string name, Action<object> action, Action<string> error)
        {
            lock (locker)
            {
                last = last.ContinueWith(t =>
                {
                    try
                    {
                        action(name);
                    }
                    catch (Exception ex)
                    {
                        error(ex.Message);
                    }
                });
            }
        }
    }
}
