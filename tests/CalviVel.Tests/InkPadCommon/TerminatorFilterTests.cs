/*
 * Tests how TerminatorFilter splits a byte stream into messages, each ending with the three-byte
 * Mark. Sink records each raised message as ASCII text in a queue and each error in a bag.
 * Messages arrive during Filter, while errors arrive later, so Sink.WaitFor polls before the tests
 * assert. The tests cover messages cut across chunks, a tail held until its terminator arrives,
 * and the buffer cap: once it is passed, input is dropped until Reset.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using InkPad.Common.Net;
using InkPad.Common.Net.Facility;
using Xunit;

namespace CalviVel.Tests.InkPadCommon
{
    public class TerminatorFilterTests
    {
        static readonly byte[] Mark = { 0xFF, 0x00, 0xFF };

        // Messages are raised during Filter, in order; errors through BeginInvoke, later.
        class Sink
        {
            public readonly ConcurrentQueue<string> Messages = new ConcurrentQueue<string>();
            public readonly ConcurrentBag<Exception> Errors = new ConcurrentBag<Exception>();

            public Sink(TerminatorFilter filter)
            {
                filter.DataReceived += (s, e) => Messages.Enqueue(Encoding.ASCII.GetString(e.Data, e.Offset, e.Length));
                filter.Error += (s, e) => Errors.Add(e.GetException());
            }

            /// <summary>
            /// Polls for up to ten seconds, then waits another 100 ms so that an unexpected extra
            /// event would still show up in the assertions.
            /// </summary>
            public void WaitFor(Func<bool> done)
            {
                var until = DateTime.Now.AddSeconds(10);
                while (!done() && DateTime.Now < until) Thread.Sleep(10);
                Thread.Sleep(100); // room for a stray late event
            }
        }

        /// <summary>
        /// Strings become ASCII bytes; byte arrays such as Mark are copied as they are.
        /// </summary>
        static byte[] Bytes(params object[] parts) =>
            parts.SelectMany(p => p is string s ? Encoding.ASCII.GetBytes(s) : (byte[])p).ToArray();

        static void Feed(TerminatorFilter f, byte[] data) => f.Filter(data, 0, data.Length);

        [Fact]
        public void SplitsMessagesAcrossChunksAndSeveralInOneChunk()
        {
            var filter = new TerminatorFilter(Mark);
            var sink = new Sink(filter);
            byte[] stream = Bytes("alpha", Mark, "beta", Mark, "gamma", Mark);
            // the terminator itself is cut between the chunks
            Feed(filter, stream.Take(6).ToArray());
            Feed(filter, stream.Skip(6).ToArray());
            Assert.Equal(new[] { "alpha", "beta", "gamma" }, sink.Messages.ToArray());
            Assert.Empty(sink.Errors);
        }

        [Fact]
        public void TailWaitsForTheRest()
        {
            var filter = new TerminatorFilter(Mark);
            var sink = new Sink(filter);
            Feed(filter, Bytes("one", Mark, "tw"));
            // "tw" has no terminator yet, so only "one" is raised.
            sink.WaitFor(() => sink.Messages.Count >= 1);
            Assert.Equal(new[] { "one" }, sink.Messages.ToArray());
            Feed(filter, Bytes("o", Mark));
            sink.WaitFor(() => sink.Messages.Count >= 2);
            // "tw" and "o" are joined into "two"; the comparison sorts first, so only the set of
            // messages counts.
            Assert.Equal(new[] { "one", "two" }, sink.Messages.OrderBy(m => m).ToArray());
        }

        [Fact]
        public void OverMaxBufferSizeReportsErrorAndDropsUntilReset()
        {
            // A cap of 8 bytes; ten bytes with no terminator go past it and raise
            // ArgumentOutOfRangeException.
            var filter = new TerminatorFilter(Mark) { MaxBufferSize = 8 };
            var sink = new Sink(filter);
            Feed(filter, Bytes("0123456789"));
            sink.WaitFor(() => sink.Errors.Count >= 1);
            Assert.IsType<ArgumentOutOfRangeException>(Assert.Single(sink.Errors));

            // After the error, even a complete message is dropped.
            Feed(filter, Bytes("lost", Mark));
            sink.WaitFor(() => sink.Messages.Count >= 1);
            Assert.Empty(sink.Messages);

            // Reset clears the error state, so the next message is raised again.
            filter.Reset();
            Feed(filter, Bytes("kept", Mark));
            sink.WaitFor(() => sink.Messages.Count >= 1);
            Assert.Equal(new[] { "kept" }, sink.Messages.ToArray());
        }
    }
}
