/*
 * Checks the blocking behaviour of MessageQueue<T>. A bounded queue raises Full and either refuses
 * or blocks producers, an empty queue blocks consumers, and Dispose releases a waiting consumer
 * with null. StartBlocking runs the blocking call on a background thread and returns once that
 * thread is parked. Within5s fails the test if the call has not finished within five seconds of
 * being released.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Calvivel.OSS.Provider;
using Xunit;

namespace CalviVel.Tests.OssProvider
{
    public class MessageQueueTests
    {
        // Runs the call on its own thread and returns once that thread waits (or the call ended).
        static Task<T> StartBlocking<T>(Func<T> call)
        {
            var done = new TaskCompletionSource<T>();
            var thread = new Thread(() => { try { done.SetResult(call()); } catch (Exception e) { done.SetException(e); } }) { IsBackground = true };
            thread.Start();
            // Polls every 5 ms until the thread enters a wait or the call finishes. The extra 100
            // ms gives a margin before the test asserts the call is still running.
            while ((thread.ThreadState & ThreadState.WaitSleepJoin) == 0 && !done.Task.IsCompleted)
                Thread.Sleep(5);
            Thread.Sleep(100);
            return done.Task;
        }

        static async Task<T> Within5s<T>(Task<T> task)
        {
            // WhenAny returns whichever task finishes first; if the 5 s delay wins, Assert.Same
            // fails.
            Assert.Same(task, await Task.WhenAny(task, Task.Delay(5000)));
            return await task;
        }

        [Fact]
        public async Task FullQueueRaisesFullAndBlocksTheProducerUntilADequeue()
        {
            // With capacity 1, the first Enqueue fills the queue. The non-blocking second Enqueue
            // returns false and raises Full once.
            var queue = new MessageQueue<int>(1);
            int full = 0;
            queue.Full += (s, e) => full++;
            queue.Enqueue(1);
            Assert.False(queue.Enqueue(2, false));
            Assert.Equal(1, full);

            var producer = StartBlocking(() => queue.Enqueue(3, true));
            Assert.False(producer.IsCompleted);
            Assert.Equal(1, queue.Dequeue());
            Assert.True(await Within5s(producer));
            Assert.Equal(3, queue.Dequeue());
        }

        [Fact]
        public async Task EmptyQueueBlocksTheConsumerUntilAnEnqueue()
        {
            var queue = new MessageQueue<string>();
            var consumer = StartBlocking(() => queue.Dequeue());
            Assert.False(consumer.IsCompleted);
            queue.Enqueue("a");
            Assert.Equal("a", await Within5s(consumer));
        }

        [Fact]
        public async Task DisposeWakesABlockedDequeue()
        {
            var queue = new MessageQueue<string>();
            var consumer = StartBlocking(() => queue.Dequeue());
            Assert.False(consumer.IsCompleted);
            queue.Dispose();
            // Dispose makes the waiting Dequeue return null instead of throwing.
            Assert.Null(await Within5s(consumer));
        }
    }
}
