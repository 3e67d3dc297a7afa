/*
 * Describes a page's layers: a base Layer with id, type and thickness, subclasses for the toolbox,
 * top backgrounds, toolbars, media and image backgrounds, and small managers that each hold one
 * active layer. TopToolbarLayer is the one layer with behaviour: it raises PropertyChanged on
 * request and moves its Location through its pre-render transform. BackgroundLayerManager starts
 * with an empty layer and goes back to a fresh empty one when its active layer is deleted.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using InkPad.Protocol.WP.Meta;

namespace InkPad.Protocol.WP
{
    public enum ElementType
    {
        Eraser,
        InnerLayer,
        Toolbar,
        Pen
    }

    public class Layer
    {
        public Guid Id { get; set; }

        public ElementType ElementType { get; set; }

        public double Thickness { get; set; }
    }

    public class ToolboxLayer : Layer
    {
        public bool Lock { get; set; }

        public Layer ActiveInnerLayer { get; set; }
    }

    public class TopBackgroundLayer : Layer
    {
        public bool Active { get; set; }

        /// <summary>
        /// Get-only and created with the object, so callers fill this list rather than replace it.
        /// </summary>
        public IList<TopBackgroundLayer> InnerLayers { get; } = new List<TopBackgroundLayer>();
    }

    public class TopToolbarLayer : TopBackgroundLayer
    {
        public event EventHandler PropertyChanged;

        public MatrixTransform PreRenderTransform { get; set; }

        /// <summary>
        /// Get-only: UpdatePositionAndSize changes X and Y in place, so anyone holding this Point
        /// sees the move.
        /// </summary>
        public Point<double> Location { get; } = new Point<double>();

        public Size Size { get; set; }

        public void ElementPropertyChanged()
        {
            PropertyChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Moves the toolbar by its pre-render transform.
        /// </summary>
        public void UpdatePositionAndSize()
        {
            if (PreRenderTransform == null)
                return;
            // Example: with a translation of (10, 20), a Location of (5, 5) becomes (15, 25). Each
            // call applies the transform to the current location again, so two calls move it
            // twice.
            Point moved = PreRenderTransform.Value.Transform(new Point(Location.X, Location.Y));
            Location.X = moved.X;
            Location.Y = moved.Y;
        }
    }

    public class MultipleElementLayer : Layer
    {
        public SourcePropertyData SourceProperty { get; set; } = new SourcePropertyData();

        /// <summary>"papers" or "videos".</summary>
        public string FileSoureType { get; set; }

        /// <summary>"Opening", "Paused", "Playing" or "Stoped".</summary>
        public string Status { get; set; }

        public class SourcePropertyData
        {
            public string FileName { get; set; }
        }
    }

    public class ClassMusicLayer : Layer
    {
        public string Text { get; set; }
    }

    public class ClassVideoLayer : Layer
    {
    }

    public class BackgroundLayer : Layer
    {
        public double OffsetX { get; set; }

        public double OffsetY { get; set; }

        public double ChangeHeight { get; set; }

        public double ChangeWidth { get; set; }

        public string LocalFilePath { get; set; }

        /// <summary>
        /// Starts at 1, while the other doubles here start at 0.
        /// </summary>
        public double ScaleRate { get; set; } = 1;
    }

    /// <summary>
    /// A page's background layer (an opened image); a whiteboard page keeps the empty one.
    /// </summary>
    public class BackgroundLayerManager
    {
        /// <summary>
        /// The clip argument is not stored.
        /// </summary>
        public BackgroundLayerManager(object clip)
        {
        }

        /// <summary>
        /// Starts as an empty layer rather than null.
        /// </summary>
        public BackgroundLayer ActiveLayer { get; set; } = new BackgroundLayer();

        /// <summary>
        /// Drops the layer's image: the manager goes back to an empty background.
        /// </summary>
        public void DeleteClipBackGroundProtocol(object clip, BackgroundLayer layer)
        {
            // Compares references: only deleting the layer that is active resets the manager; any
            // other layer leaves it unchanged.
            if (ActiveLayer == layer)
                ActiveLayer = new BackgroundLayer();
        }
    }

    public class TopBackgroundLayerManager
    {
        /// <summary>Null: no top background.</summary>
        public TopBackgroundLayer ActiveLayer { get; set; }
    }

    public class ActiveLayerManager
    {
        /// <summary>Null: no active layer.</summary>
        public Layer ActiveLayer { get; set; }

        public ElementType EraserType { get; set; }
    }
}
