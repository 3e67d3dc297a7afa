/*
 * Holds a popup's message text, which ToString returns, and one shared queue that copies files
 * over their targets strictly one after another.
 */
namespace CalviVel.ViewModels.UserControls
{
    using System;
    using System.IO;
    using System.Threading.Tasks;
    using CalviVel.Utility;
    using Microsoft.Practices.Prism.ViewModel;

    /// <summary>A message in a popup.</summary>
    public class CommandConfirmViewModel : NotificationObject
    {
        public string Message { get; set; }

        public override string ToString()
        {
            return this.Message;
        }
    }

    public class MainViewModel
    {
        private readonly object locker = new object();
        /// <summary>
        /// Starts as an already finished task, so the first queued copy can begin at once.
        /// </summary>
        private Task queue = Task.FromResult(0);

        public static MainViewModel CurrentInstance { get; } = new MainViewModel();

        /// <summary>Queues the copy of the converted file over the target, one copy after another.</summary>
        public void GenerateUpdateQueue(string source, string target)
        {
            // The lock stops two callers from chaining onto the same task, which would let their
            // copies run side by side.
            lock (this.locker)
            {
                this.queue = this.queue.ContinueWith(t =>
                {
                    // A failed copy is only logged, so later copies in the chain still run.
                    try
                    {
                        File.Copy(source, target, true);
                    }
                    catch (Exception ex)
                    {
                        LogFactory.Log.Error("GenerateUpdateQueue " + source + ": " + ex.Message);
                    }
                });
            }
        }
    }
}
