using System;
using System.Collections.Generic;
using System.Threading;

namespace Calvivel.OSS.Provider
{
    /// <summary>
    /// A thread-safe bounded message queue
    /// </summary>
    /// <typeparam name="T">The type of the message to be sent.</typeparam>
    public class MessageQueue<T> : IDisposable
    {
        /// <summary>Gets the number of messages in the queue</summary>
        public int Count
        {
            // Read without taking the lock, so the value can be stale by the time the caller acts
            // on it.
            get { return buffer.Count; }
        }
        private Queue<T> buffer;

        /// <summary>Gets a value indicating whether the queue is full.</summary>
        public bool IsFull
        {
            // Uses >= rather than ==, so lowering Maximum below the current count makes the queue
            // report full until enough items are dequeued.
            get { return Count >= Maximum; }
        }

        /// <summary>Gets a value indicating whether the queue is empty</summary>
        public bool IsEmpty
        {
            get { return Count == 0; }
        }

        /// <summary>
        /// Gets or sets the maximum number of objects allowed in the queue.
        /// </summary>
        public int Maximum
        {
            get { return _Maximum; }
            set { _Maximum = value; }
        }
        private int _Maximum = 1000;

        /// <summary> 锁 </summary>
        private AutoResetEvent dequeueAutoReset = new AutoResetEvent(true);
        private AutoResetEvent enqueueAutoReset = new AutoResetEvent(true);
        private Object locker = new Object();

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageQueue{T}"/> class.
        /// </summary>
        public MessageQueue()
        {
            // The Queue capacity is only an initial allocation; the bound is enforced by IsFull,
            // not by the Queue itself.
            this.buffer = new Queue<T>(_Maximum);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageQueue{T}"/> class.
        /// </summary>
        /// <param name="maximum">The maximum.</param>
        public MessageQueue(int maximum)
        {
            // A maximum of zero or less makes IsFull always true, so a blocking Enqueue never
            // returns.
            Maximum = maximum;
            this.buffer = new Queue<T>(maximum);
        }

        /// <summary> 清空队列 </summary>
        public void Clear()
        {
            lock (locker)
            {
                buffer.Clear();
            }
        }

        /// <summary>
        /// Occurs when an error occurs.
        /// </summary>
        public event EventHandler<EventArgs<Exception>> Error;
        /// <summary>
        /// Occurs when the queue cannot receive any more objects because it is full.
        /// </summary>
        public event EventHandler Full;

        /// <summary>
        /// Dequeues the next object in the queue.
        /// </summary>
        /// <param name="block">If set to <c>true</c>, blocks until a message is retrieved.</param>
        /// <returns></returns>
        public T Dequeue(bool block)
        {
            if (disposed)
                throw new ObjectDisposedException("Funnel");

            // Only one dequeuer at a time gets past this gate; the event starts signalled, and the
            // finally block sets it again, including after an early return.
            dequeueAutoReset.WaitOne();

            lock (locker)
            {
                try
                {
                    // Monitor.Wait releases the lock while waiting and reacquires it before the
                    // loop re-checks IsEmpty, so a spurious or shared wakeup is handled.
                    while (IsEmpty && !disposed)
                        if (block)
                            Monitor.Wait(locker);
                        else
                            return default(T);
                    T data = default(T);
                    // A Dispose during the wait clears the buffer, so a woken dequeuer returns
                    // default(T) instead of an item.
                    if (disposed)
                        return data;
                    try
                    {
                        data = buffer.Dequeue();
                    }
                    catch (InvalidOperationException)
                    {

                    }
                    // Wakes one waiter on the same lock; because enqueuers and dequeuers share it,
                    // this may wake a blocked enqueuer waiting for free space.
                    Monitor.Pulse(locker);

                    return data;
                }
                catch (Exception e)
                {
                    // Failures are reported through the Error event and a default(T) is returned,
                    // so callers cannot tell an error from an empty non-blocking dequeue.
                    OnError(e);

                    return default(T);
                }
                finally
                {
                    try
                    {
                        // Dispose may have closed the event already, and the exception from Set is
                        // ignored so the lock still releases normally.
                        dequeueAutoReset.Set();
                    }
                    catch (ObjectDisposedException) { }
                }
            }

        }

        /// <summary>
        /// Enqueues the specified data in the queue.
        /// </summary>
        /// <param name="data">The data to be enqueued.</param>
        /// <param name="block">If set to <c>true</c>, will wait until the queue isn't full when trying to add
        /// the message to the queue.</param>
        /// <returns></returns>
        public bool Enqueue(T data, bool block)
        {
            if (disposed)
                return false;

            // Serializes enqueuers the same way dequeueAutoReset serializes dequeuers.
            enqueueAutoReset.WaitOne();

            lock (locker)
            {
                try
                {
                    while (IsFull)
                    {
                        // Raised on every pass of the wait loop, so Full handlers can run more
                        // than once for a single blocked Enqueue.
                        OnFull();

                        if (block)
                            Monitor.Wait(locker);
                        else
                            return false;
                    }

                    if (disposed)
                        return false;

                    buffer.Enqueue(data);
                    // Wakes one waiter, which may be a blocked dequeuer now that an item exists.
                    Monitor.Pulse(locker);
                }
                catch (Exception e)
                {
                    // Errors are reported but not rethrown, and the method goes on to return true
                    // unless disposed.
                    OnError(e);
                }
                finally
                {
                    try
                    {
                        enqueueAutoReset.Set();
                    }
                    catch (ObjectDisposedException) { }
                }
            }
            // Re-checked outside the lock, so an item enqueued just before Dispose still yields
            // false.
            if (disposed)
                return false;

            return true;
        }

        /// <summary>
        /// Enqueues the specified data in the queue.
        /// </summary>
        /// <param name="data">The data to be enqueued.</param>
        public void Enqueue(T data)
        {
            Enqueue(data, true);
        }

        /// <summary>
        /// Dequeues the next object in the queue.
        /// </summary>
        /// <returns></returns>
        public T Dequeue()
        {
            return Dequeue(true);
        }

        //根据事件监听器的列表和请求的消息的参数,发送事件到事件监听器列表去
        private void OnError(Exception e)
        {
            if (Error != null)
            {
                EventArgs<Exception> args = new EventArgs<Exception>(e);

                // Each handler runs separately so that one throwing handler does not stop the rest
                // or reach the queue's caller.
                foreach (EventHandler<EventArgs<Exception>> eventHandle in Error.GetInvocationList())
                {
                    try
                    {
                        eventHandle(this, args);
                    }
                    catch
                    {
                        //直接屏蔽
                    }
                }
            }
        }

        /// <summary>Notifies one full event is triggered.</summary>
        private void OnFull()
        {
            if (Full != null)
            {
                foreach (EventHandler eventHandler in Full.GetInvocationList())
                {
                    try
                    {
                        eventHandler(this, EventArgs.Empty);
                    }
                    catch
                    {
                        //直接屏蔽
                    }
                }
            }
        }

        private bool disposed;

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        public void Dispose()
        {
            if (!this.disposed)
            {
                // Set before the events are closed, so callers that enter later fail fast instead
                // of waiting on a closed handle.
                this.disposed = true;
                buffer.Clear();
                lock (locker) Monitor.PulseAll(locker);
                enqueueAutoReset.Close();
                enqueueAutoReset.Dispose();
                dequeueAutoReset.Close();
                dequeueAutoReset.Dispose();
            }
        }
    }
}
