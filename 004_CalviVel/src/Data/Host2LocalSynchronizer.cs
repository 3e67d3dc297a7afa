/*
 * Pushes the active page's content to the host through a remote clip manager whenever another page
 * becomes active. A page switch marks the new page for sending and starts at most one pool worker,
 * and the worker runs one pass for each switch counted while it runs. A pass turns the page into
 * XML items and sends them one at a time, pacing each send on the next message of any kind
 * received from the manager.
 */
using InkPad.Protocol.WP.Data;
using InkPad.Protocol.WP.Meta;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using CalviVel.Utility;

namespace CalviVel.Data
{
    /// <summary>
    ///  接受主机同步操作（主机==》本机）,数据同步器 
    /// </summary>
    public class Host2LocalSynchronizer
    {
        RemoteClipManager _RemoteClipManager;

        /// <summary>
        /// Set by every received message, not only by replies to a send; a signal left over from
        /// before a wait lets that wait pass at once.
        /// </summary>
        AutoResetEvent _AutoResetEvent = new AutoResetEvent(false);
        /// <summary>
        /// Counts switches not yet served; the worker keeps running while the count stays above
        /// zero.
        /// </summary>
        int _SyncCount;

        /// <summary>
        /// How long a send waits for the host: the default keep-alive interval, within which a
        /// connected host answers at least the heartbeat.
        /// </summary>
        const int ReplyTimeout = 15000;

        public Host2LocalSynchronizer(RemoteClipManager manager)
        {
            _RemoteClipManager = manager;
            manager.ActiveClipChanged += new CalviVel.Utility.ActiveClipChangedEventHandler(ClipManager_ActiveClipChanged);
            manager.Received += new EventHandler<CalviVel.Utility.ValueEventArgs<InkPad.Protocol.WP.ProtocolBase>>(ClipManager_Received);
        }

        void ClipManager_ActiveClipChanged(object sender, CalviVel.Utility.ValueChangedEventArgs<Clip> args)
        {
            if (args.NewValue != null)
            {
                args.NewValue.Sync2Host = true;
                TryStartSyncThread();
            }
        }

        void TryStartSyncThread()
        {
            // Only the step from 0 to 1 queues the worker. Two more switches during the first pass
            // raise the count to 3, and the worker then decrements it to 2, 1 and 0, running three
            // passes in all.
            if (System.Threading.Interlocked.Increment(ref _SyncCount) == 1)
            {
                System.Threading.ThreadPool.QueueUserWorkItem(delegate { SyncHostToClient(); });
            }
        }

        void ClipManager_Received(object sender, CalviVel.Utility.ValueEventArgs<InkPad.Protocol.WP.ProtocolBase> e)
        {
            _AutoResetEvent.Set();
        }

        void SyncHostToClient()
        {
            do
            {
                InnerSync();

                if (Interlocked.Decrement(ref _SyncCount) == 0)
                    break;

            } while (true);
        }

        void InnerSync()
        {
            // The page is read after this pause, so a pass sends whichever page is active then,
            // not the one whose switch started it.
            Thread.Sleep(1000);

            Queue<ClipMetaData> list = _RemoteClipManager.ActiveClip.NeedSynsClipData();
            // The queue is empty when the page has Sync2Host off.
            if (list.Count == 0)
            {
                return;
            }
            ClipMetaData md;
            do
            {
                if (list.Count > 0)
                {
                    md = list.Dequeue();

                    List<string> items = md.GetClipContentData();
                    foreach (string data in items)
                    {
                        XmlDocument doc = new XmlDocument();
                        // With no resolver set, parsing loads no external resources that the XML
                        // names.
                        doc.XmlResolver = null;
                        doc.LoadXml(data);
                        // Each content item waits for a reply before the next is sent. The metadata
                        // is sent last. With no reply the pass ends, and the next one sends again.
                        _RemoteClipManager.SendProtocol(new XmlDataProtocol { Xml = doc.OuterXml }); if (!_AutoResetEvent.WaitOne(ReplyTimeout)) return;
                    }
                    md.AddClipMetaDataToStatus();

                    _RemoteClipManager.SendProtocol(new XmlDataProtocol { Xml = md.GetMetaData().OuterXml }); if (!_AutoResetEvent.WaitOne(ReplyTimeout)) return;
                }

            } while ((list.Count) > 0);
        }
    }
}
