namespace CalviVel.Data
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows;
    using System.Windows.Ink;
    using System.Windows.Media;
    using CalviVel.Controls;
    using CalviVel.Controls.InkPad;
    using CalviVel.ViewModels.Ink;
    using InkPad.Protocol.WP;
    using InkPad.Protocol.WP.Data;
    using InkPad.Protocol.WP.Meta;
    using StrokeExtensions = CalviVel.Controls.InkPad.StrokeEx.StrokeExtensions;

    public partial class RemoteClipManager
    {
        #region 本机的编辑：发给其他端

        /// <summary>
        /// The pad that shows the pages: what is drawn, erased, moved on it is sent.
        /// </summary>
        protected override void OnRenderContainerChanged(InkPadCanvas oldValue, InkPadCanvas newValue)
        {
            if (oldValue != null)
            {
                oldValue.StrokeAddingOrRemoving -= OnPadStrokeAddingOrRemoving;
                oldValue.StrokeTransforming -= OnPadStrokeTransforming;
                oldValue.ElementTransforming -= OnPadElementTransforming;
            }
            if (newValue != null)
            {
                newValue.StrokeAddingOrRemoving += OnPadStrokeAddingOrRemoving;
                newValue.StrokeTransforming += OnPadStrokeTransforming;
                newValue.ElementTransforming += OnPadElementTransforming;
            }
        }

        private void OnPadStrokeAddingOrRemoving(object sender, StrokeAddingOrRemovingEventArgs e)
        {
            Clip clip = this.ActiveClip;
            if (clip == null)
                return;
            AddOrRemoveStrokeProtocol protocol = new AddOrRemoveStrokeProtocol { ClipID = clip.ID, Added = new List<StrokeData>(), Removed = new List<Guid>() };
            if (e.IsAdding)
                protocol.Added.Add(ToStrokeData(e.Stroke));
            else
                protocol.Removed.Add(StrokeExtensions.GetOID(e.Stroke));
            SendProtocol(protocol);
        }

        /// <summary>
        /// Strokes the lasso moved or resized: the matrix that takes the old bounds to the new.
        /// </summary>
        private void OnPadStrokeTransforming(object sender, StrokeMovingOrResizingEventArgs e)
        {
            Clip clip = this.ActiveClip;
            if (clip == null)
                return;
            SendProtocol(new TransformStrokeProtocol
            {
                ClipID = clip.ID,
                StrokeIDs = e.Strokes.Select(s => StrokeExtensions.GetOID(s)).ToList(),
                Matrix = ToData(StrokeMovedOrResizedCI.GetTransformFromRectToRect(e.OldRect, e.NewRect)),
            });
        }

        /// <summary>
        /// An element's frame was moved or turned (the sender is the element).
        /// </summary>
        private void OnPadElementTransforming(object sender, ElementTransformEventArgs e)
        {
            Clip clip = this.ActiveClip;
            ElementEx element = sender as ElementEx;
            if (clip == null || element == null)
                return;
            SendProtocol(new TransformElementProtocol { ClipID = clip.ID, ElementID = element.Id, NewMatrix = ToData(e.NewMatrix), OldMatrix = ToData(e.OldMatrix) });
        }

        /// <summary>
        /// Each page of the board has its background watched (OnClipBackgroundChanged).
        /// </summary>
        private void OnClipsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (Clip clip in e.OldItems)
                    clip.BackgroundChanged -= OnClipBackgroundChanged;
            if (e.NewItems != null)
                foreach (Clip clip in e.NewItems)
                    clip.BackgroundChanged += OnClipBackgroundChanged;
        }

        private void OnClipBackgroundChanged(object sender, EventArgs e)
        {
            Clip clip = (Clip)sender;
            SendProtocol(new ChangeClipBackgroundProtocol { ClipID = clip.ID, Background = (int)clip.Background });
        }

        /// <summary>
        /// A background the host set: it is not sent back.
        /// </summary>
        private void SetBackground(Clip clip, BackgroundType background)
        {
            clip.BackgroundChanged -= OnClipBackgroundChanged;
            try
            {
                clip.Background = background;
            }
            finally
            {
                clip.BackgroundChanged += OnClipBackgroundChanged;
            }
        }

        /// <summary>
        /// The message an undo or redo stands for (DataProtocol: counts [strokes, 0, elements] and
        /// ids), on the page shown. Strokes brought back are sent by the pad with their points
        /// (the commands call InkPadCanvas.OnStrokeCollected), so only their removal goes from
        /// here; null: nothing to send.
        /// </summary>
        private ProtocolBase FromDataProtocol(DataProtocol data)
        {
            Tuple<List<int>, List<object>, object> content = data.Content as Tuple<List<int>, List<object>, object>;
            Clip clip = this.ActiveClip;
            if (content == null || content.Item1 == null || content.Item2 == null || clip == null)
                return null;
            List<Guid> ids = content.Item2.OfType<Guid>().ToList();
            bool delete = data.Type == (int)DataType.TYPE.DT_MSG_Delete;
            if (content.Item1.Count > 0 && content.Item1[0] > 0)
                return delete ? new AddOrRemoveStrokeProtocol { ClipID = clip.ID, Added = new List<StrokeData>(), Removed = ids } : null;
            if (delete)
                return new AddOrRemoveElementProtocol { ClipID = clip.ID, Added = new List<ElementData>(), Removed = ids };
            return new AddOrRemoveElementProtocol
            {
                ClipID = clip.ID,
                Added = clip.Elements.OfType<ElementEx>().Where(element => ids.Contains(element.Id)).Select(ToElementData).ToList(),
                Removed = new List<Guid>(),
            };
        }
        #endregion

        #region 他处的编辑：页面上的笔迹与元素

        /// <summary>
        /// Puts a stroke on a page or takes it off: on the page shown, through
        /// StrokesAddingOrRemoving (the view model puts it on the pad, which shares the page's
        /// strokes); on another page, or when nothing shows the page, on the page itself.
        /// </summary>
        private void ApplyStroke(Clip clip, Stroke stroke, bool isAdding)
        {
            if (clip == this.ActiveClip && OnStrokesAddingOrRemoving(new StrokeAddingOrRemovingEventArgs(isAdding, stroke)))
                return;
            if (isAdding)
                clip.Strokes.Add(stroke);
            else
                clip.Strokes.Remove(stroke);
        }

        private void ApplyElement(Clip clip, ElementEx element, bool isAdding)
        {
            if (clip == this.ActiveClip && OnElementAddingOrRemoving(new ElementAddingOrRemovingEventArgs(isAdding, element)))
                return;
            if (isAdding)
                clip.Elements.Add(element);
            else
                clip.Elements.Remove(element);
        }

        private static Stroke FindStroke(Clip clip, Guid id)
        {
            return clip.Strokes.FirstOrDefault(s => StrokeExtensions.GetOID(s) == id);
        }

        private static ElementEx FindElement(Clip clip, Guid id)
        {
            return clip.Elements.OfType<ElementEx>().FirstOrDefault(e => e.Id == id);
        }
        #endregion

        #region 传输形式

        /// <summary>
        /// An image element (it has an address) goes as ImageElementData.
        /// </summary>
        internal static ElementData ToElementData(ElementEx element)
        {
            ElementData data = element.Url == null ? new ElementData() : new ImageElementData { Url = element.Url };
            data.Id = element.Id;
            data.Type = element.Type;
            data.IsMask = element.IsMask;
            data.Width = element.Width;
            data.Height = element.Height;
            data.Matrix = ToData(element.Matrix);
            return data;
        }

        /// <summary>
        /// An element of the drawing library (the view model shows and moves those).
        /// </summary>
        internal static ElementEx ToElement(ElementData data)
        {
            ImageElementData image = data as ImageElementData;
            return new CalviVel.ES.DrawingLibrary.ElementParameter
            {
                Id = data.Id,
                Type = data.Type,
                IsMask = data.IsMask,
                Width = data.Width,
                Height = data.Height,
                Matrix = data.Matrix == null ? Matrix.Identity : ToMatrix(data.Matrix),
                Url = image == null ? null : image.Url,
            };
        }
        #endregion
    }
}
