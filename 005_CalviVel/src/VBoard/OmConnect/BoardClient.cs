namespace VBoard.OmConnect
{
    using System.Threading;

    /// <summary>The board's client to the meeting server: pending operations watch Cancellation.</summary>
    public class BoardClient
    {
        public CancellationTokenSource Cancellation { get; private set; } = new CancellationTokenSource();

        /// <summary>Cancels every pending operation; later operations get a fresh token.</summary>
        public void OnCancelOperations()
        {
            var old = this.Cancellation;
            this.Cancellation = new CancellationTokenSource();
            old.Cancel();
        }
    }
}
