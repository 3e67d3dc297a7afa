/*
 * Replays the next redo entry from the view canvas's history. An Add entry puts its strokes and
 * elements back on both the current clip's canvas and the view canvas, and a Delete entry takes
 * them off both. Each change is also sent to peers through NetworkMgr as a DataProtocol message
 * listing the object ids, and the control panel's image-or-blot state is updated. Afterwards the
 * pad is activated, the shared commands are rebound and the view model's OnRedoExecuted runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalviVel.ViewModels.Ink;
using CalviVel.Controls.InkPad;
using CalviVel.Controls.InkPad.StrokeEx;
using System.Windows.Ink;
using CalviVel.Data;
using CalviVel.Utility;
using InkPad.Protocol.WP;

namespace CalviVel.ViewModels.Ink.Commands
{
    internal class RedoCommand : CommandBase
    {
        public override string Name
        {
            get
            {
                return this.GetType().Name;
            }
        }

        public override void Execute(object parameter)
        {
            // Redo returns either a real entry or one of two sentinel items. Both sentinels are
            // checked before any field of the entry is read.
            var commandItem = this.ViewModel.Canvas.Redo();
            if (commandItem == CommandItem.NoItem)
            {
                // With nothing to redo, the method returns before the pad, the command bindings or
                // OnRedoExecuted are touched.
                return;
            }
            else if (commandItem == CommandItem.FailingItem)
            {
                Logger.GetInstance().Error("Failing in Redo command.");
                // A failure is logged and ends the call the same way, with no state changed here.
                return;
            }

            switch (commandItem.Operation)
            {
                case CommandOperation.Add:
                    Log.GetInstance().AddLog("命令|恢复增加");
                    // A non-empty Items is read at index 0 for strokes and index 2 for elements,
                    // so it needs at least three entries, and index 1 is not read. If a slot holds
                    // null or another type, its as cast yields null and that part is skipped.
                    if (commandItem.Items.Count != 0)
                    {
                        if (commandItem.Operation == CommandOperation.Add)
                        {
                            var strokes = commandItem.Items[0] as StrokeCollection;
                            var elements = commandItem.Items[2] as List<ElementEx>;
                            if (strokes != null)
                            {
                                // Both canvases get the strokes, so the clip's stored content and
                                // what is shown stay in step.
                                this.ViewModel.CurrentClip.DrawCanvas.Strokes.Add(strokes);
                                this.ViewModel.Canvas.DrawCanvas.Strokes.Add(strokes);
                                // Content is a tuple of per-kind counts, the ids and an empty
                                // string. The counts list has strokes first and elements third.
                                // For example, three strokes give counts {3, 0, 0} and a list of
                                // their three OIDs.
                                var data = new DataProtocol { Type = (int)DataType.TYPE.DT_MSG_Add, Sender = Global.OwnID, Time = DateTime.Now };
                                var len = new List<int> { strokes.Count, 0, 0 };
                                data.Content = new Tuple<List<int>, List<object>, object>(len, 
                                    new List<object>(strokes.Select(stroke => (object)stroke.GetOID()).ToArray()),
                                    "");
                                
                                // The message is sent before the strokes are fed through
                                // OnStrokeCollected below.
                                NetworkMgr.Instance.sendMsg(data);
                                foreach (Stroke stroke in strokes)
                                {
                                    // Each restored stroke goes through the pad's collection
                                    // handler as if just drawn. EmptyMark is cleared so the canvas
                                    // no longer counts as empty.
                                    this.ViewModel.InkPad.OnStrokeCollected(stroke);
                                    DrawCanvas.EmptyMark = false;
                                }
                            }
                            // Only null is checked here, so an empty list still sends a message
                            // with counts {0, 0, 0} and publishes CopyResult.
                            if (elements != null)
                            {
                                elements.ForEach(e =>
                                {
                                    this.ViewModel.CurrentClip.DrawCanvas.Add(e);
                                    this.ViewModel.Canvas.DrawCanvas.Add(e);
                                });
                                var data = new DataProtocol { Type = (int)DataType.TYPE.DT_MSG_Add, Sender = Global.OwnID, Time = DateTime.Now };
                                // Elements use the third count slot. For example, two elements
                                // give {0, 0, 2} with their two Ids.
                                var len = new List<int> { 0, 0, elements.Count };
                                data.Content = new Tuple<List<int>, List<object>, object>(len, 
                                    new List<object>(elements.Select(e => (object)e.Id).ToArray()),
                                    "");
                                NetworkMgr.Instance.sendMsg(data);
                                var pp = new EventInfo { EventID = (int)EventIDs.PenColorChanged, Sender = this };
                                // The EventInfo carries the PenColorChanged id, while the event
                                // itself is published under CopyResult with an empty stroke
                                // argument.
                                EventManager.GetInstance().Publish((int)EventIDs.CopyResult, pp, StrokeCollectEventArgs.Null);
                                CalviVel._ControlPanel._ControlPanel.GetInstance().setHadImageOrBlot(2);
                            }
                        }
                    }
                    break;

                case CommandOperation.Delete:
                    Log.GetInstance().AddLog("命令|恢复删除");
                    if (commandItem.Items.Count != 0)
                    {
                        if (commandItem.Operation == CommandOperation.Delete)
                        {
                            var strokes = commandItem.Items[0] as StrokeCollection;
                            var elements = commandItem.Items[2] as List<ElementEx>;
                            if (strokes != null)
                            {
                                // The clip's canvas removes the strokes through its own Remove,
                                // and the view canvas through its Strokes collection.
                                this.ViewModel.CurrentClip.DrawCanvas.Remove(strokes);
                                this.ViewModel.Canvas.DrawCanvas.Strokes.Remove(strokes);
                                var data = new DataProtocol { Type = (int)DataType.TYPE.DT_MSG_Delete, Sender = Global.OwnID, Time = DateTime.Now };
                                var len = new List<int> { strokes.Count, 0, 0 };
                                data.Content = new Tuple<List<int>, List<object>, object>(len, 
                                    new List<object>(strokes.Select(stroke => (object)stroke.GetOID()).ToArray()),
                                    "");
                                NetworkMgr.Instance.sendMsg(data);
                                CalviVel._ControlPanel._ControlPanel.GetInstance().setHadImageOrBlot(0);
                            }
                            // Unlike the Add branch, an empty element list is skipped here and
                            // nothing is sent.
                            if (elements != null && elements.Count > 0)
                            {
                                elements.ForEach(e =>
                                {
                                    this.ViewModel.CurrentClip.DrawCanvas.Remove(e);
                                    this.ViewModel.Canvas.DrawCanvas.Remove(e);
                                });
                                var data = new DataProtocol { Type = (int)DataType.TYPE.DT_MSG_Delete, Sender = Global.OwnID, Time = DateTime.Now };
                                var len = new List<int> { 0, 0, elements.Count };
                                data.Content = new Tuple<List<int>, List<object>, object>(len, 
                                    new List<object>(elements.Select(e => (object)e.Id).ToArray()),
                                    "");
                                NetworkMgr.Instance.sendMsg(data);
                                CalviVel._ControlPanel._ControlPanel.GetInstance().setHadImageOrBlot(0);
                            }
                        }
                    }
                    break;
                default:
                    break;
            }

            // Reactivated on every path that reached the switch, including operations that matched
            // neither case.
            this.ViewModel.InkPad.IsActive = true;

            CommandInvoker.Initialize(this.ViewModel);

            // Runs last, after the bindings are refreshed.
            this.ViewModel.OnRedoExecuted();
        }

        /// <summary>
        /// Builds the same message as Execute without sending it and without a Sender. When both
        /// strokes and elements are present, the element tuple is assigned second and replaces the
        /// stroke one. An operation other than Add or Delete returns a message with only Time set.
        /// </summary>
        private DataProtocol ConvertToProtocolRedo(CommandItem commandItem)
        {
            var data = new DataProtocol { Time = DateTime.Now};

            switch (commandItem.Operation)
            {
                case CommandOperation.Add:
                    data.Type = (int)DataType.TYPE.DT_MSG_Add;
                    if (commandItem.Items.Count != 0)
                    {
                        var strokes = commandItem.Items[0] as StrokeCollection;
                        var elements = commandItem.Items[2] as List<ElementEx>;
                        if (strokes != null)
                        {
                            var len = new List<int> { strokes.Count, 0, 0 };
                            data.Content = new Tuple<List<int>, List<object>, object>(len, 
                                new List<object>(strokes.Select(stroke => (object)stroke.GetOID()).ToArray()), "");
                        }
                        if (elements != null)
                        {
                            var len = new List<int> { 0, 0, elements.Count };
                            data.Content = new Tuple<List<int>, List<object>, object>(len, 
                                new List<object>(elements.Select(e => (object)e.Id).ToArray()), "");
                        }
                    }
                    break;
                case CommandOperation.Delete:
                    data.Type = (int)DataType.TYPE.DT_MSG_Delete;
                    if (commandItem.Items.Count != 0)
                    {
                        var strokes = commandItem.Items[0] as StrokeCollection;
                        var elements = commandItem.Items[2] as List<ElementEx>;
                        if (strokes != null)
                        {
                            var len = new List<int> { strokes.Count, 0, 0 };
                            data.Content = new Tuple<List<int>, List<object>, object>(len, 
                                new List<object>(strokes.Select(stroke => (object)stroke.GetOID()).ToArray()), "");
                        }
                        if (elements != null)
                        {
                            var len = new List<int> { 0, 0, elements.Count };
                            data.Content = new Tuple<List<int>, List<object>, object>(len, 
                                new List<object>(elements.Select(e => (object)e.Id).ToArray()), "");
                        }
                    }
                    break;
                default:
                    return data;
            }

            return data;
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }
    }
}
