using System;
using System.Windows.Ink;
using System.Windows.Media;
using CalviVel.Controls.InkPad.StrokeEx;
using CalviVel.ViewModels.Ink;

namespace CalviVel.Controls.InkPad
{
    public partial class InkPadCanvas
    {
        /// <summary>
        /// The strokes copied last, for every pad; null when nothing is copied, or when an undo or
        /// redo voided the copy (CopyResult with StrokeCollectEventArgs.Null).
        /// </summary>
        private static StrokeCollection _copied;

        private static bool _copyResultWatched;

        /// <summary>
        /// Copies the strokes the lasso selected; CopyResult tells what was copied (Null: nothing).
        /// </summary>
        public void CopySelectedStroke()
        {
            if (!_copyResultWatched)
            {
                _copyResultWatched = true;
                EventManager.GetInstance().Subscribe((int)EventIDs.CopyResult, e =>
                {
                    if (e.Data == StrokeCollectEventArgs.Null)
                        _copied = null;
                });
            }
            StrokeCollection copied = LassoAdorner.HasSelection ? LassoAdorner.Selection.Clone() : null;
            EventInfo info = new EventInfo { EventID = (int)EventIDs.CopyResult, Sender = this };
            EventManager.GetInstance().Publish((int)EventIDs.CopyResult, info, copied == null ? StrokeCollectEventArgs.Null : new StrokeCollectEventArgs(copied));
            _copied = copied;
        }

        /// <summary>
        /// Pastes the strokes copied last onto the page, 20 pixels right of and below where they
        /// were copied, as new strokes (one undo step; the other clients hear of each), and selects
        /// them with the lasso so that they can be dragged into place.
        /// </summary>
        public void DragSelectedStroke()
        {
            if (_copied == null || _copied.Count == 0 || _shownClip == null)
                return;
            StrokeCollection pasted = _copied.Clone();
            Matrix offset = Matrix.Identity;
            offset.Translate(20, 20);
            pasted.Transform(offset, false);
            foreach (Stroke stroke in pasted)
                stroke.SetOID(Guid.NewGuid());
            Strokes.Add(pasted);
            RecordCommand(new StrokeAddedOrRemovedCI(_shownClip, pasted, null));
            foreach (Stroke stroke in pasted)
                OnStrokeCollected(stroke);
            InkingMode = InkCanvasInkingMode.Select;
            CreateClipEnv(InkCanvasInkingMode.Select);
            LassoAdorner.Select(pasted);
        }
    }
}
