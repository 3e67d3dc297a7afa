/*
 * Reverses the latest history entry of the view canvas. An Add entry is undone by removing its
 * strokes and elements from the current clip's canvas and the view canvas, and a Delete entry by
 * putting them back. The message sent to peers is therefore the opposite kind: Delete for an
 * undone Add, Add for an undone Delete. Element changes are mirrored in ShapeMemoryTable by Id.
 * The REVERT macro input is sent, the pad is activated, the shared commands are rebound and
 * OnUndoExecuted runs.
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
using VBoard.Macro;
using InkPad.Protocol.WP;

namespace CalviVel.ViewModels.Ink.Commands
{
    public class UndoCommand : CommandBase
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
            // Undo returns a real entry or one of the two sentinels checked next.
            var commandItem = this.ViewModel.Canvas.Undo();
            if (commandItem == CommandItem.NoItem)
            {
                // With nothing to undo, the REVERT macro input still goes out, but nothing else
                // runs.
                MacroManager.inputSend(InputIndex.REVERT);
                return;
            }
            else if (commandItem == CommandItem.FailingItem)
            {
                Logger.GetInstance().Error("Failing in Undo command.");
                // A failure only logs. Unlike the empty case, no macro input is sent.
                return;
            }

            switch (commandItem.Operation)
            {
                //undo add状态发送delete，undo delete状态发送add
                case CommandOperation.Add://发送delete操作
                    Log.GetInstance().AddLog("撤销 增加");
                    // A non-empty Items holds strokes at index 0 and elements at index 2, so it
                    // needs at least three entries. A null or wrong-typed slot makes the as cast
                    // yield null, and that part is skipped.
                    if (commandItem.Items.Count != 0)
                    {
                        if (commandItem.Operation == CommandOperation.Add)
                        {
                            var strokes = commandItem.Items[0] as StrokeCollection;
                            var elements = commandItem.Items[2] as List<ElementEx>;
                            if (strokes != null)
                            {
                                // The strokes are removed from both canvases so the clip's stored
                                // content and the shown canvas agree.
                                this.ViewModel.CurrentClip.DrawCanvas.Remove(strokes);
                                this.ViewModel.Canvas.DrawCanvas.Strokes.Remove(strokes);
                                // Undoing an add is broadcast as a delete. The counts list puts
                                // strokes first, so two strokes give {2, 0, 0} with their two
                                // OIDs.
                                var data = new DataProtocol { Type = (int)DataType.TYPE.DT_MSG_Delete, Sender = Global.OwnID, Time = DateTime.Now };
                                var len = new List<int> { strokes.Count, 0, 0 };
                                data.Content = new Tuple<List<int>, List<object>, object>(len, 
                                    new List<object>(strokes.Select(stroke => (object)stroke.GetOID()).ToArray()),
                                    "");
                                NetworkMgr.Instance.sendMsg(data);
                                // The flag passed to the control panel is 0 after a removal and 2
                                // after elements are restored below.
                                CalviVel._ControlPanel._ControlPanel.GetInstance().setHadImageOrBlot(0);
                            }
                            // An empty element list is skipped here, so no delete message is sent
                            // for it.
                            if (elements != null && elements.Count > 0)
                            {
                                elements.ForEach(e =>
                                {
                                    this.ViewModel.CurrentClip.DrawCanvas.Remove(e);
                                    this.ViewModel.Canvas.DrawCanvas.Remove(e);
                                    // The shape table is keyed by element Id, so removing the
                                    // entry here keeps it matched with what stays on the canvas.
                                    ViewModel.ShapeMemoryTable.Remove(e.Id);
                                });
                                var data = new DataProtocol { Type = (int)DataType.TYPE.DT_MSG_Delete, Sender = Global.OwnID, Time = DateTime.Now };
                                var len = new List<int> { 0, 0, elements.Count };
                                data.Content = new Tuple<List<int>, List<object>, object>(len, 
                                    new List<object>(elements.Select(e => (object)e.Id).ToArray()),
                                    "");
                                NetworkMgr.Instance.sendMsg(data);

                                // The EventInfo holds the PenColorChanged id but is published
                                // under CopyResult with an empty stroke argument.
                                var pp = new EventInfo { EventID = (int)EventIDs.PenColorChanged, Sender = this };
                                EventManager.GetInstance().Publish((int)EventIDs.CopyResult, pp, StrokeCollectEventArgs.Null);
                                CalviVel._ControlPanel._ControlPanel.GetInstance().setHadImageOrBlot(0);
                            }
                        }
                    }
                    break;
                case CommandOperation.Delete://发送add操作
                    Log.GetInstance().AddLog("恢复 删除");
                    if (commandItem.Items.Count != 0)
                    {
                        if (commandItem.Operation == CommandOperation.Delete)
                        {
                            var strokes = commandItem.Items[0] as StrokeCollection;
                            var elements = commandItem.Items[2] as List<ElementEx>;
                            if (strokes != null)
                            {
                                // Undoing a delete restores the strokes to both canvases and
                                // broadcasts an add.
                                this.ViewModel.CurrentClip.DrawCanvas.Strokes.Add(strokes);
                                this.ViewModel.Canvas.DrawCanvas.Strokes.Add(strokes);
                                var data = new DataProtocol { Type = (int)DataType.TYPE.DT_MSG_Add, Sender = Global.OwnID, Time = DateTime.Now };
                                var len = new List<int> { strokes.Count, 0, 0 };
                                data.Content = new Tuple<List<int>, List<object>, object>(len, 
                                    new List<object>(strokes.Select(stroke => (object)stroke.GetOID()).ToArray()),
                                    "");
                                NetworkMgr.Instance.sendMsg(data);
                                foreach (Stroke stroke in strokes)
                                {
                                    // Each restored stroke passes through the pad's collection
                                    // handler as though newly drawn, and EmptyMark is cleared.
                                    this.ViewModel.InkPad.OnStrokeCollected(stroke);
                                    DrawCanvas.EmptyMark = false;
                                }
                            }
                            // Only null is checked, so an empty list still sends an add message
                            // with counts {0, 0, 0} and publishes CopyResult.
                            if (elements != null)
                            {
                                elements.ForEach(e =>
                                {
                                    this.ViewModel.CurrentClip.DrawCanvas.Add(e);
                                    this.ViewModel.Canvas.DrawCanvas.Add(e);
                                    // Registers each restored element again under its Id, the
                                    // reverse of the removal in the Add case.
                                    ViewModel.ShapeMemoryTable.Add(e.Id, e);
                                });
                                var data = new DataProtocol { Type = (int)DataType.TYPE.DT_MSG_Add, Sender = Global.OwnID, Time = DateTime.Now };
                                var len = new List<int> { 0, 0, elements.Count };
                                data.Content = new Tuple<List<int>, List<object>, object>(len, 
                                    new List<object>(elements.Select(e1 => (object)e1.Id).ToArray()), "");
                                NetworkMgr.Instance.sendMsg(data);
                                var pp = new EventInfo { EventID = (int)EventIDs.PenColorChanged, Sender = this };
                                EventManager.GetInstance().Publish((int)EventIDs.CopyResult, pp, StrokeCollectEventArgs.Null);
                                CalviVel._ControlPanel._ControlPanel.GetInstance().setHadImageOrBlot(2);
                            }
                        }
                    }
                    break;
                default:
                    break;
            }

            // Sent for every entry that got past the sentinel checks, whether or not its operation
            // matched a case.
            MacroManager.inputSend(InputIndex.REVERT);

            this.ViewModel.InkPad.IsActive = true;

            CommandInvoker.Initialize(this.ViewModel);

            this.ViewModel.OnUndoExecuted();
        }

        /// <summary>
        /// Builds the undo message without sending it or setting Sender. Add maps to a delete
        /// message and Delete to an add. When both strokes and elements are present, the element
        /// tuple is assigned second and replaces the stroke one. Other operations return a message
        /// with only Time set.
        /// </summary>
        private DataProtocol ConvertToProtocolUndo(CommandItem commandItem)
        {
            var data = new DataProtocol { Time = DateTime.Now};

            switch (commandItem.Operation)
            {
                case CommandOperation.Add:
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
                case CommandOperation.Delete:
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
