/*
 * Extension methods that move whiteboard content between live WPF objects and serializable data. A
 * Clip (an InkCanvas) becomes a ClipData whose strokes are StrokeData lists and whose image
 * controls become ElementEx and then ElementData. The reverse path rebuilds strokes, and cached or
 * remote images as ContentControl-wrapped Image controls, on a fresh canvas. Image controls and
 * strokes are identified by a Guid kept in ContentControl.Tag and in stroke property data, and
 * ToData on a control list skips any control without that Guid. Alongside sit lasso clip/erase and
 * point-in-polygon geometry, rendering of clips to bitmaps, images and PDF, loading adorners,
 * popup dialogs, and file and network helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Ink;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Threading;
using CalviVel.Controls;
using CalviVel.Data;
using InkPad.Protocol.WP.Meta;
using System.ComponentModel;
using System.Collections;
using System.Net;
using VBoard.Model;
using GongSolutions.Wpf.DragDrop.Utilities;
using CalviVel.Controls.PopupWindow;

namespace CalviVel.Utility
{
    /// <summary>
    /// Shared static state is limited to the list of deferred loading requests and the stroke-ID
    /// property key declared at the end of the class.
    /// </summary>
    internal static class Extensions
    {
        public static void Save(this BitmapSource source, string fileName)
        {
            // FileMode.Create overwrites an existing file or creates a new one, and the using
            // block closes the stream even if writing throws.
            using (FileStream fs = new FileStream(fileName, FileMode.Create))
            {
                source.Save(fs);
            }
        }
        public static void Dispose(this ImageSource imageSource)
        {
            // Only a BitmapImage loaded from a stream has a StreamSource to close; any other
            // ImageSource, or a BitmapImage with a null StreamSource, is left untouched.
            BitmapImage source = imageSource as BitmapImage;
            if (source != null && source.StreamSource != null)
                source.StreamSource.Close();
        }
        public static BitmapSource ToBitmapSource(this ClipData clipData, Size orignalSize, Size destSize, double angle = 0, bool ingoreRenderMatrix = false)
        {
            // Fixes the background to white; the Brush overload below does the drawing.
            return clipData.ToBitmapSource(Brushes.White, orignalSize, destSize, angle: angle, ingoreRenderMatrix: ingoreRenderMatrix);
        }
        public static ContentControl Clone(this ContentControl element)
        {
            // The new control is given the same Content object as the original, not a copy, so
            // both refer to one content instance.
            ContentControl newElement = new ContentControl();
            newElement.Content = element.Content;
            return newElement;
        }
        public static Matrix ToMatrix(this MatrixData matrix)
        {
            // Copies all six affine fields one to one; ToData below is the inverse, so a round
            // trip keeps the matrix values unchanged.
            return new Matrix(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.OffsetX, matrix.OffsetY);
        }
        public static MatrixData ToData(this Matrix matrix)
        {
            return new MatrixData() { M11 = matrix.M11, M12 = matrix.M12, M21 = matrix.M21, M22 = matrix.M22, OffsetX = matrix.OffsetX, OffsetY = matrix.OffsetY };
        }
        public static List<StrokeData> ToStrokeData(this StrokeCollection strokeCollection)
        {
            List<StrokeData> result = new List<StrokeData>();
            foreach (var stroke in strokeCollection)
            {
                // Each stroke becomes one StrokeData: the first stylus point is stored apart in
                // PointFirst and the rest go into Points, so a three-point stroke yields
                // PointFirst plus a two-item list. Reading index 0 requires every stroke to have
                // at least one stylus point.
                StylusPointCollection stylusPointCollection = stroke.StylusPoints;
                StrokeData strokeData = new StrokeData();
                // Color is packed as a signed ARGB int by ToArgb; any opaque color has its sign
                // bit set, e.g. opaque white packs to -1.
                strokeData.Color = stroke.DrawingAttributes.Color.ToArgb();
                // A stroke without the ID property is saved with Guid.Empty.
                strokeData.Id = stroke.GetStrokeID();
                strokeData.Width = (float)stroke.DrawingAttributes.Width;
                strokeData.Height = (float)stroke.DrawingAttributes.Height;
                strokeData.IgnorePressure = stroke.DrawingAttributes.IgnorePressure;
                // Shape only records whether the tip is rectangular; ToStrokeCollection does not
                // read it back and chooses the tip from ShapeMode instead.
                strokeData.Shape = stroke.DrawingAttributes.StylusTip == StylusTip.Rectangle;
                // Pressure is saved from PressureFactor into Force, narrowed to float like X and
                // Y.
                strokeData.PointFirst = new InkPad.Protocol.WP.Meta.StylusPoint() { X = (float)stylusPointCollection[0].X, Y = (float)stylusPointCollection[0].Y, Force = (float)stylusPointCollection[0].PressureFactor };
                strokeData.Points = new List<InkPad.Protocol.WP.Meta.StylusPoint>();
                for (int i = 1; i < stylusPointCollection.Count(); i++)
                {
                    strokeData.Points.Add(new InkPad.Protocol.WP.Meta.StylusPoint() { X = (float)stylusPointCollection[i].X, Y = (float)stylusPointCollection[i].Y, Force = (float)stylusPointCollection[i].PressureFactor });
                }
                // Only ShapeStroke instances can carry a shape; any other stroke is saved with
                // ShapeMode.None and no ShapeTag.
                var mode = stroke is ShapeStroke ? (stroke as ShapeStroke).GetShapeMode() : ShapeMode.None;
                strokeData.ShapeMode = (int)mode;
                if (mode != ShapeMode.None)
                {
                    var shapeStroke = stroke as ShapeStroke;
                    strokeData.ShapeTag = new StrokeData.ShapeData();
                    strokeData.ShapeTag.Center = new Point<double>(shapeStroke.CenterPoint.X, shapeStroke.CenterPoint.Y);
                    strokeData.ShapeTag.RX = shapeStroke.RX;
                    strokeData.ShapeTag.RY = shapeStroke.RY;
                    // Tag must hold a Color when it is set, because it is cast directly; a null
                    // Tag is saved as transparent fill. Center, RX and RY are what
                    // ToStrokeCollection later uses to rebuild the bounding box.
                    strokeData.ShapeTag.Fill = shapeStroke.Tag != null ? ((Color)shapeStroke.Tag).ToArgb() : Colors.Transparent.ToArgb();
                }
                result.Add(strokeData);
            }
            return result;
        }
        public static ShapeMode GetShapeMode(this ShapeStroke stroke)
        {
            // Tests the concrete shape type in this fixed order and returns the first match; a
            // Shape of any other type, or a null Shape, gives ShapeMode.None.
            return stroke.Shape is RectangleEx ? ShapeMode.Rect
               : stroke.Shape is PolyLineEx ? ShapeMode.PolyLine
               : stroke.Shape is TriangleEx ? ShapeMode.Triangle
               : stroke.Shape is EllipseEx ? ShapeMode.Ellipse
               : stroke.Shape is StarEx ? ShapeMode.Star
               : stroke.Shape is LineEx ? ShapeMode.Line
               : ShapeMode.None;
        }
        public static ShapeStroke GetShapeStroke(this ShapeMode mode, StylusPointCollection sc, DrawingAttributes drawingAttributes, Color fill)
        {
            // The first and last stylus points define the shape. Box shapes take the first point
            // as origin and the difference as width and height, so dragging from (50,40) to
            // (10,90) gives width -40 and height 50. Line and PolyLine take the two points
            // themselves. Any other mode returns null, and an empty collection fails at sc[0].
            switch (mode)
            {
                case ShapeMode.PolyLine:
                    return new ShapeStroke(sc, new PolyLineEx(new List<System.Windows.Point>() { new System.Windows.Point(sc[0].X, sc[0].Y), new System.Windows.Point(sc.Last().X, sc.Last().Y) }), drawingAttributes, fill);
                case ShapeMode.Rect:
                    return new ShapeStroke(sc, new RectangleEx(sc[0].X, sc[0].Y, sc.Last().X - sc[0].X, sc.Last().Y - sc[0].Y), drawingAttributes, fill);
                case ShapeMode.Triangle:
                    return new ShapeStroke(sc, new TriangleEx(sc[0].X, sc[0].Y, sc.Last().X - sc[0].X, sc.Last().Y - sc[0].Y), drawingAttributes, fill);
                case ShapeMode.Ellipse:
                    return new ShapeStroke(sc, new EllipseEx(sc[0].X, sc[0].Y, sc.Last().X - sc[0].X, sc.Last().Y - sc[0].Y), drawingAttributes, fill);
                case ShapeMode.Star:
                    return new ShapeStroke(sc, new StarEx(sc[0].X, sc[0].Y, sc.Last().X - sc[0].X, sc.Last().Y - sc[0].Y), drawingAttributes, fill);
                case ShapeMode.Line:
                    return new ShapeStroke(sc, new LineEx(sc[0].X, sc[0].Y, sc.Last().X, sc.Last().Y), drawingAttributes, fill);
                default:
                    return null;
            }
        }
        public static ShapeStroke GetShapeStroke(this ShapeMode mode, StylusPointCollection sc, DrawingAttributes drawingAttributes)
        {
            // Same as the overload above with a transparent fill.
            return mode.GetShapeStroke(sc, drawingAttributes, Colors.Transparent);
        }
        public static ContentControl ToElement(this ElementEx elementData)
        {
            // Only elements whose Type string is ImageElement become controls; every other type
            // yields null.
            if (elementData.Type == "ImageElement")
            {
                var localImageElementEx = elementData as LocalImageElement;
                var remoteImageElementEx = elementData as RemoteImageElement;
                // CreateContentControl returns the Image, and its Parent is the ContentControl
                // that holds it as Content.
                ContentControl contentControl;
                // For a local element the remote cast is null, so remoteUrl is passed as null and
                // no download hook is set up. The file is looked up under
                // UserManager.ImageCachePath plus Source.
                if (elementData is LocalImageElement)
                {
                    contentControl = Extensions.CreateContentControl(UserManager.ImageCachePath + localImageElementEx.Source, localImageElementEx.IsInteligent, remoteImageElementEx?.RemoteSource).Parent as ContentControl;
                }
                else
                {
                    // A remote element uses RemoteSource both as the image URI and as the download
                    // key.
                    contentControl = Extensions.CreateContentControl(remoteImageElementEx.RemoteSource, remoteImageElementEx.IsInteligent, remoteImageElementEx.RemoteSource).Parent as ContentControl;
                }
                // CreateContentControl already stored a Guid in Tag; this replaces it with the
                // IsMask flag. GetUIElementID then returns Guid.Empty until a caller such as
                // ToClip calls SetUIElementID, which replaces the flag with a new Guid.
                contentControl.Tag = elementData.IsMask;
                return contentControl;
            }
            return null;
        }
        public static ElementEx ToElementEx(this ElementData elementData)
        {
            if (elementData is ImageElementData)
            {
                ImageElementData imageData = elementData as ImageElementData;
                ElementEx elementDataNew;
                // A non-empty Url makes a LocalImageElement whose Source is that Url; otherwise
                // the element is remote and SourceId becomes RemoteSource. Both keep size, frame
                // settings and the matrix converted through ToMatrix.
                if (!string.IsNullOrEmpty(imageData.Url))
                    elementDataNew = new LocalImageElement() { Width = imageData.Width, Height = imageData.Height, Matrix = imageData.Matrix.ToMatrix(), Source = imageData.Url, IsInteligent = imageData.IsInteligent, Thickness = imageData.Thickness, FramePen = imageData.FramePen, DynamicFrame = imageData.DynamicFrame, FrameType = imageData.FrameType };
                else
                    elementDataNew = new RemoteImageElement() { Width = imageData.Width, Height = imageData.Height, Matrix = imageData.Matrix.ToMatrix(), RemoteSource = imageData.SourceId, IsInteligent = imageData.IsInteligent, Thickness = imageData.Thickness, FramePen = imageData.FramePen, DynamicFrame = imageData.DynamicFrame, FrameType = imageData.FrameType };

                // Type, Id and IsMask are common to both branches and are set once here.
                elementDataNew.Type = imageData.Type;
                elementDataNew.Id = imageData.Id;
                elementDataNew.IsMask = imageData.IsMask;
                return elementDataNew;
            }
            // Non-image data returns null; the list converters drop null results.
            return null;
        }
        /// <summary>
        /// Unless local is set, a remote element stores its RemoteSource as SourceId; with local
        /// set it stores RemoteSource as Url, and a local element stores its Source as Url.
        /// </summary>
        public static ElementData ToElementData(this ElementEx elementDataEx, bool local = false)
        {
            // Only ImageElementEx instances are converted; any other element gives null.
            if (elementDataEx is ImageElementEx)
            {
                ImageElementEx imageData = elementDataEx as ImageElementEx;
                // The WPF matrix is flattened through ToData into MatrixData.
                ImageElementData imageDataNew = new ImageElementData() { Height = imageData.Height, Width = imageData.Width, Matrix = imageData.Matrix.ToData() };

                if (!local && elementDataEx is RemoteImageElement)
                    imageDataNew.SourceId = (elementDataEx as RemoteImageElement).RemoteSource;
                else
                    imageDataNew.Url = elementDataEx is RemoteImageElement ? (elementDataEx as RemoteImageElement).RemoteSource : (elementDataEx as LocalImageElement).Source;
                imageDataNew.Id = imageData.Id;
                imageDataNew.Type = imageData.Type;
                imageDataNew.IsMask = imageData.IsMask;
                imageDataNew.IsInteligent = imageData.IsInteligent;
                imageDataNew.Thickness = imageData.Thickness;
                imageDataNew.FramePen = imageData.FramePen;
                imageDataNew.FrameType = imageData.FrameType;
                imageDataNew.DynamicFrame = imageData.DynamicFrame;
                return imageDataNew;
            }
            return null;
        }
        public static ContentControl SetStyle(this ContentControl ctrl)
        {
            // Controls other than ImageElement pass through unchanged. Returning ctrl lets calls
            // chain, as CreateContentControl does with SetUIElementID.
            if (ctrl is ImageElement)
            {
                var imageElement = ctrl as ImageElement;
                // Minimum resize limits come from the Page statics.
                imageElement.RMinWidth = Page.RMinWidth;
                imageElement.RMinHeight = Page.RMinHeight;
            }
            return ctrl;
        }
        public static IEnumerable<ContentControl> ToElement(this IEnumerable<ElementEx> elementDatas)
        {
            List<ContentControl> list = new List<ContentControl>();
            // Url, RemoteSource and IsInteligent are read through dynamic, so they are bound at
            // run time on each element's actual type. Null entries are skipped, and an entry with
            // neither Url nor RemoteSource set produces no control.
            foreach (var elementData in elementDatas)
            {
                if (elementData == null)
                    continue;
                if (!string.IsNullOrEmpty((elementData as dynamic).Url))
                {
                    // An entry with a Url is only shown if its file exists under
                    // ProductContext.ImageCachePath; otherwise it is dropped without notice.
                    if (File.Exists(ProductContext.ImageCachePath + (elementData as dynamic).Url))
                    {
                        string url = (elementData as dynamic).Url;
                        ContentControl ctrl = Extensions.CreateContentControl(ProductContext.ImageCachePath + url).Parent as ContentControl;
                        // Name takes everything after the first dot, so photo.png gives png; with
                        // no dot, IndexOf returns -1 and the whole string is kept.
                        ctrl.Name = url.Substring(url.IndexOf('.') + 1);
                        ctrl.Tag = elementData.IsMask;
                        list.Add(ctrl);
                    }
                }
                else if (!string.IsNullOrEmpty((elementData as dynamic).RemoteSource))
                {
                    // A remote image found in the cache loads from there and passes RemoteSource
                    // as remoteUrl, so CreateContentControl may set up the deferred download.
                    if (File.Exists(ProductContext.ImageCachePath + (elementData as dynamic).RemoteSource))
                    {
                        string url = (elementData as dynamic).RemoteSource;
                        ContentControl ctrl = Extensions.CreateContentControl(ProductContext.ImageCachePath + url, (elementData as dynamic).IsInteligent, (elementData as dynamic).RemoteSource).Parent as ContentControl;
                        ctrl.Name = url.Substring(url.IndexOf('.') + 1);
                        ctrl.Tag = elementData.IsMask;
                        list.Add(ctrl);
                    }
                    else
                    {
                        // Without a cached copy, RemoteSource itself becomes the image URI and no
                        // remoteUrl is passed.
                        string url = (elementData as dynamic).RemoteSource;
                        ContentControl ctrl = Extensions.CreateContentControl(url, (elementData as dynamic).IsInteligent).Parent as ContentControl;
                        ctrl.Name = url.Substring(url.IndexOf('.') + 1);
                        ctrl.Tag = elementData.IsMask;
                        // In this branch Tag ends up holding the ElementEx itself, replacing the
                        // IsMask value assigned just before.
                        ctrl.Tag = elementData;
                        list.Add(ctrl);
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// Builds an Image inside a new ContentControl and returns the Image, which callers unwrap
        /// through Parent. For flagged images it also arranges a background download that later
        /// swaps in the cached file.
        /// </summary>
        private static Image CreateContentControl(string Url, bool isInteligent = false, string remoteUrl = null)
        {
            var ctrl = new ContentControl();
            // The URI is relative, with backslashes turned into forward slashes, so cache\a.png
            // becomes cache/a.png.
            var image = new BitmapImage(new Uri(Url.Replace('\\', '/'), UriKind.Relative));
            // Freezing makes the bitmap read-only and usable from threads other than the one that
            // created it.
            image.Freeze();
            Image temp = new Image();
            temp.Source = image;
            // The Image's Name follows the same after-the-first-dot rule as the ToElement list
            // method.
            temp.Name = Url.Substring(Url.IndexOf('.') + 1);
            ctrl.Content = temp;
            // The deferred download path applies only to images flagged IsInteligent whose size
            // fails CompareResolution against 800 by 600.
            if (image != null && isInteligent)
            {
                var graphicsInfo = InkPad.Common.GraphicsHelper.GetBitmapSize(image);
                if (!InkPad.Common.VPMath.CompareResolution(new Size(800, 600), new Size(graphicsInfo.Item1, graphicsInfo.Item2)))
                {
                    EventHandler handler = null;
                    // The handler removes itself when it runs, so this subscription builds the
                    // RemoteImageElement wrapper at most once.
                    ctrl.Initialized += handler = (sender, e) =>
                    {
                        ctrl.Initialized -= handler;
                        // The last constructor flag and the loading indicator both depend on being
                        // online with a non-empty remoteUrl.
                        var rie = new RemoteImageElement(sender as ContentControl, true, true, !ProductContext.IsOfflineMode && !string.IsNullOrEmpty(remoteUrl));
                        if (!ProductContext.IsOfflineMode && !string.IsNullOrEmpty(remoteUrl))
                        {
                            rie.ShowLoading();
                        }
                        // Each TransformRequested event, when online with a remote URL, queues the
                        // download on the thread pool so the UI thread is not held.
                        rie.TransformRequested += () =>
                        {
                            if (!ProductContext.IsOfflineMode && !string.IsNullOrEmpty(remoteUrl))
                            {
                                ThreadPool.QueueUserWorkItem((o) =>
                                {
                                    try
                                    {
                                        // The local path is the cache folder plus remoteUrl.
                                        // IsWithinCacheFolder rejects any result that resolves
                                        // outside that folder, e.g. a remoteUrl containing ..\
                                        // segments, and the throw lands in the catch below.
                                        var localPath = UserManager.ImageCachePath + remoteUrl;
                                        if (!IsWithinCacheFolder(UserManager.ImageCachePath, localPath))
                                            throw new InvalidOperationException("Image path is outside the cache folder: " + remoteUrl);
                                        remoteUrl.Download(localPath, null, null);
                                        // The bitmap is frozen on the worker thread so the UI
                                        // thread can use it.
                                        var source = new BitmapImage(new Uri(localPath, UriKind.Relative));
                                        source.Freeze();

                                        Action updateAction = () =>
                                        {
                                            rie.SetDispalyObject(source);
                                            StaticMethods.CloseLoadingDialog();
                                        };

                                        // Invoke marshals the display swap and the dialog close to
                                        // the UI thread and waits for them to finish.
                                        Application.Current.Dispatcher.Invoke(updateAction);
                                    }
                                    catch (Exception ex)
                                    {
                                        // Failures, including the cache-folder check, are only
                                        // logged; CloseLoadingDialog is reached only after a
                                        // successful update.
                                        Diagnostics.Trace.Error(ex);
                                    }
                                });
                            }
                        };
                    };
                }
            }
            // SetStyle applies minimum sizes and SetUIElementID stores a new Guid in Tag; the
            // ToElement methods may later overwrite that Tag.
            ctrl.SetStyle().SetUIElementID();
            // The Dispose extension only closes a StreamSource, and a BitmapImage built from a Uri
            // like this one has none.
            image.Dispose();
            return temp;
        }
        private static bool IsWithinCacheFolder(string cachePath, string filePath)
        {
            // The folder is the directory part of cachePath plus an underscore, so C:\cache\
            // becomes C:\cache\_ and yields C:\cache, to which a separator is re-added. A
            // cachePath without a trailing separator, such as C:\cache, yields its parent C:\. A
            // null cachePath is treated as empty and resolves against the current directory.
            string folder = Path.GetDirectoryName(Path.GetFullPath((cachePath ?? string.Empty) + "_"));
            if (!folder.EndsWith(Path.DirectorySeparatorChar.ToString()))
                folder += Path.DirectorySeparatorChar;
            // GetFullPath collapses . and .. segments before the prefix test, and the comparison
            // ignores case.
            return Path.GetFullPath(filePath).StartsWith(folder, StringComparison.OrdinalIgnoreCase);
        }
        public static ElementEx ToData(this ContentControl element)
        {
            // Only controls whose Content is an Image produce data; anything else returns null.
            if (element.Content is Image)
            {
                var image = element.Content as Image;
                // Sources that are already frozen are skipped; Freeze throws for a source that
                // cannot be frozen.
                if (!image.Source.IsFrozen)
                {
                    (image.Source).Freeze();
                }
                ElementEx imageData;
                // The Image's Tag selects the data type: a RemoteImageElement, a
                // LocalImageElement, or anything else.
                var rie = image.Tag as RemoteImageElement;
                var iie = image.Tag as LocalImageElement;
                if (rie != null)
                {
                    // Remote data takes its size from the Image's DesiredSize and its matrix from
                    // the Image's own RenderTransform. A null FrameType falls back to 1 for masks
                    // and 0 otherwise.
                    imageData = new RemoteImageElement()
                    {
                        Width = image.DesiredSize.Width,
                        Height = image.DesiredSize.Height,
                        Matrix = image.RenderTransform.Value,
                        RemoteSource = rie.RemoteSource,
                        IsMask = rie.IsMask,
                        Thickness = rie.Thickness,
                        FramePen = rie.FramePen,
                        FrameType = rie.FrameType.HasValue ? rie.FrameType : rie.IsMask ? 1 : 0
                    };
                }
                else if (iie != null)
                {
                    // Local data reuses the stored element's size, Source, Id and IsMask, but
                    // takes the matrix from the ContentControl's RenderTransform.
                    imageData = new LocalImageElement()
                    {
                        Width = iie.Width,
                        Height = iie.Height,
                        Matrix = element.RenderTransform.Value,
                        Source = iie.Source,
                        Id = iie.Id,
                        IsMask = iie.IsMask
                    };
                }
                else
                {
                    // Untagged images become local data named after Image.Name, which
                    // CreateContentControl set to the text after the first dot of the path.
                    imageData = new LocalImageElement()
                    {
                        Width = image.DesiredSize.Width,
                        Height = image.DesiredSize.Height,
                        Matrix = element.RenderTransform.Value,
                        Source = image.Name
                    };
                }

                return imageData;
            }
            return null;
        }
        public static List<ElementEx> ToData(this IEnumerable<ContentControl> elements)
        {
            List<ElementEx> datas = new List<ElementEx>();
            foreach (var element in elements)
            {
                // Controls without a Guid in Tag, such as one whose Tag holds an IsMask flag, are
                // not saved.
                if (element.GetUIElementID() == Guid.Empty)
                    continue;
                ElementEx data = element.ToData();
                // Non-image controls give null and are dropped.
                if (data != null)
                    datas.Add(data);
            }
            return datas;
        }
        public static void SetUIElementID(this ContentControl element)
        {
            // An existing non-empty Guid is kept; only a missing or empty ID is replaced with a
            // new Guid.
            if (!element.TryGetUIElementID(out Guid id))
            {
                id = Guid.NewGuid();
                element.SetUIElementID(id);
            }
        }
        public static void SetUIElementID(this ContentControl element, Guid id)
        {
            // The ID lives in Tag and overwrites whatever Tag held before.
            element.Tag = id;
        }
        public static bool TryGetUIElementID(this ContentControl element, out Guid id)
        {
            id = element.GetUIElementID();
            // Guid.Empty counts as no ID.
            return id != Guid.Empty;
        }
        public static Guid GetUIElementID(this ContentControl element)
        {
            // Any Tag that is not a Guid, including null or a bool, reads as Guid.Empty.
            return element.Tag is Guid ? (Guid)element.Tag : Guid.Empty;
        }
        public static StrokeCollection ToStrokeCollection(this IEnumerable<StrokeData> strokeDatas)
        {
            var result = new StrokeCollection();
            foreach (var data in strokeDatas)
            {
                // PointFirst always starts the collection and Points is appended when present,
                // mirroring the split made in ToStrokeData.
                var sc = new StylusPointCollection() { new System.Windows.Input.StylusPoint(data.PointFirst.X, data.PointFirst.Y, data.PointFirst.Force) };
                if (data.Points != null)
                    foreach (var sp in data.Points)
                    {
                        sc.Add(new System.Windows.Input.StylusPoint(sp.X, sp.Y, sp.Force));
                    }
                // Attributes are rebuilt from the saved values; the saved Id is not applied to the
                // rebuilt strokes.
                var drawingAttributes = new DrawingAttributes();
                drawingAttributes.Color = data.Color.ToColor();
                drawingAttributes.Width = data.Width;
                drawingAttributes.Height = data.Height;
                drawingAttributes.IgnorePressure = data.IgnorePressure;
                drawingAttributes.StylusTipTransform = System.Windows.Media.Matrix.Identity;
                //当为形状类型的时候，修改一下画笔类型
                if (data.ShapeMode > 0)
                    drawingAttributes.StylusTip = StylusTip.Rectangle;
                // Each shape's bounding box is rebuilt from ShapeTag as Center minus the radii,
                // with a size of twice the radii: Center (100,50), RX 20 and RY 10 give a box at
                // (80,40) sized 40 by 20. Fill is cast to int and unpacked with ToColor. Any other
                // ShapeMode value makes a plain Stroke.
                switch (data.ShapeMode)
                {
                    case (int)ShapeMode.PolyLine:
                        // PolyLine runs from the box's top-left corner to its bottom-right corner,
                        // (80,40) to (120,60) in the example above.
                        Stroke stroke = new ShapeStroke(sc, new PolyLineEx(new System.Windows.Point(data.ShapeTag.Center.X - data.ShapeTag.RX, data.ShapeTag.Center.Y - data.ShapeTag.RY), new System.Windows.Point(data.ShapeTag.Center.X + data.ShapeTag.RX, data.ShapeTag.Center.Y + data.ShapeTag.RY)), drawingAttributes, ((int)data.ShapeTag.Fill).ToColor());
                        result.Add(stroke);
                        break;

                    case (int)ShapeMode.Ellipse:
                        stroke = new ShapeStroke(sc, new EllipseEx(data.ShapeTag.Center.X - data.ShapeTag.RX, data.ShapeTag.Center.Y - data.ShapeTag.RY, data.ShapeTag.RX * 2, data.ShapeTag.RY * 2), drawingAttributes, ((int)data.ShapeTag.Fill).ToColor());
                        result.Add(stroke);
                        break;

                    case (int)ShapeMode.Rect:
                        stroke = new ShapeStroke(sc, new RectangleEx(data.ShapeTag.Center.X - data.ShapeTag.RX, data.ShapeTag.Center.Y - data.ShapeTag.RY, data.ShapeTag.RX * 2, data.ShapeTag.RY * 2), drawingAttributes, ((int)data.ShapeTag.Fill).ToColor());
                        result.Add(stroke);
                        break;

                    case (int)ShapeMode.Star:
                        stroke = new ShapeStroke(sc, new StarEx(data.ShapeTag.Center.X - data.ShapeTag.RX, data.ShapeTag.Center.Y - data.ShapeTag.RY, data.ShapeTag.RX * 2, data.ShapeTag.RY * 2), drawingAttributes, ((int)data.ShapeTag.Fill).ToColor());
                        result.Add(stroke);
                        break;

                    case (int)ShapeMode.Triangle:
                        stroke = new ShapeStroke(sc, new TriangleEx(data.ShapeTag.Center.X - data.ShapeTag.RX, data.ShapeTag.Center.Y - data.ShapeTag.RY, data.ShapeTag.RX * 2, data.ShapeTag.RY * 2), drawingAttributes, ((int)data.ShapeTag.Fill).ToColor());
                        result.Add(stroke);
                        break;

                    case (int)ShapeMode.Line:
                        // The end point Center - R + 2R equals Center + R, so Line spans the same
                        // diagonal as PolyLine.
                        stroke = new ShapeStroke(sc, new LineEx(data.ShapeTag.Center.X - data.ShapeTag.RX, data.ShapeTag.Center.Y - data.ShapeTag.RY, data.ShapeTag.Center.X - data.ShapeTag.RX + data.ShapeTag.RX * 2, data.ShapeTag.Center.Y - data.ShapeTag.RY + data.ShapeTag.RY * 2), drawingAttributes, ((int)data.ShapeTag.Fill).ToColor());
                        result.Add(stroke);
                        break;

                    default:
                        result.Add(new Stroke(sc, drawingAttributes));
                        break;
                }
            }
            return result;
        }
        public static int ToArgb(this Color color)
        {
            // Packs the channels as A<<24 | R<<16 | G<<8 | B; an alpha of 255 sets the sign bit,
            // so opaque white gives -1.
            var result = (color.A << 24 | color.R << 16 | color.G << 8 | color.B);
            return result;
        }
        public static int ToArgb(this Stroke stroke)
        {
            return stroke.DrawingAttributes.Color.ToArgb();
        }
        public static Color ToColor(this int colorArgb)
        {
            // 0xFF000000 is a uint literal, so that expression is widened to long and a negative
            // input is sign-extended before masking. -1 still yields 255 in every channel, which
            // gives opaque white, so ToArgb and ToColor round-trip.
            var result = Color.FromArgb((byte)((colorArgb & 0xFF000000) >> 24), (byte)((colorArgb & 0xFF0000) >> 16), (byte)((colorArgb & 0xFF00) >> 8), (byte)(colorArgb & 0xFF));
            return result;
        }
        public static bool ContainsID(this Stroke stroke)
        {
            // IDs live in the stroke's extended property data under STROKE_ID_GUID_KEY.
            return stroke.ContainsPropertyData(STROKE_ID_GUID_KEY);
        }
        public static Guid GetStrokeID(this Stroke stroke)
        {
            // A stroke without the property yields Guid.Empty; a stored value must be a Guid, or
            // the cast throws.
            return stroke.ContainsPropertyData(STROKE_ID_GUID_KEY) ? (Guid)stroke.GetPropertyData(STROKE_ID_GUID_KEY) : Guid.Empty;
        }
        public static void SetStrokeID(this Stroke stroke)
        {
            // Assigns a new random Guid.
            stroke.SetStrokeID(Guid.NewGuid());
        }
        public static void SetStrokeID(this Stroke stroke, Guid id)
        {
            stroke.AddPropertyData(STROKE_ID_GUID_KEY, id);
        }
        public static string ToGlobal(this string key)
        {
            return key.ToGlobalString();
        }
        public static string ToGlobal(this string key, params object[] args)
        {
            return key.ToGlobalString(args);
        }
        public static T FindVisualParent<T>(this DependencyObject element, bool includeSelf = false) where T : class
        {
            // With includeSelf the element itself is tested first; otherwise the search starts at
            // its visual parent. The walk climbs until a T is found and returns null once it
            // passes the root.
            DependencyObject dependObj = includeSelf ? element : VisualTreeHelper.GetParent(element);
            if (dependObj == null)
                return null;

            while (dependObj != null)
            {
                if (dependObj is T)
                    return dependObj as T;

                dependObj = VisualTreeHelper.GetParent(dependObj);
            }
            return null;
        }
        public static List<T> FindVisualChild<T>(this DependencyObject obj) where T : DependencyObject
        {
            List<T> result = new List<T>();
            // Depth-first search that returns every matching descendant, each parent before its
            // children, and never obj itself.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child is T)
                    result.Add(child as T);
                result.AddRange(child.FindVisualChild<T>());
            }
            return result;
        }
        public static StrokeCollection GetClipResult(this StrokeCollection strokes, IEnumerable<System.Windows.Point> lassoPoints)
        {
            StrokeCollection clipStrokes = new StrokeCollection();
            foreach (Stroke stroke in strokes)
            {
                System.Windows.Input.StylusPoint[] stylusPointsInsideLasso = stroke.StylusPoints.Where(o =>
                {
                    // The lasso is copied to an array again for every point tested.
                    return lassoPoints.ToArray().JudgePointInnerContainer(new System.Windows.Point(o.X, o.Y));
                }).ToArray();
                // A stroke is cloned into the result once, as soon as any of its points lies
                // inside the lasso; the loop adds at most one clone and then breaks. The input
                // collection is left unchanged.
                for (int ccc = 0; ccc < stylusPointsInsideLasso.Length; ccc++)
                {
                    clipStrokes.Add(stroke.Clone());
                    break;
                }
            }
            return clipStrokes;
        }
        public static List<ElementData> ToElementDataList(this List<ElementEx> lists)
        {
            List<ElementData> list = new List<ElementData>();
            // Null or empty input gives an empty list, never null.
            if (lists == null || lists.Count() <= 0)
                return list;

            for (int i = 0; i < lists.Count; i++)
            {
                // Only entries of Type ImageElement are converted; other entries are skipped, and
                // so are null results.
                switch (lists[i].Type)
                {
                    case "ImageElement":
                        ElementData data = lists[i].ToElementData();
                        if (data != null)
                            list.Add(data);
                        break;
                    default:
                        break;
                }
            }
            return list;
        }
        public static StrokeCollection GetEraseResult(this StrokeCollection strokes, IEnumerable<System.Windows.Point> lassoPoints)
        {
            // Drops the list of changed strokes; strokes itself is still modified and returned.
            return strokes.GetEraseResult(lassoPoints, out StrokeCollection temp);
        }
        public static StrokeCollection GetEraseResult(this StrokeCollection strokes, IEnumerable<System.Windows.Point> lassoPoints, out StrokeCollection changedStrokes)
        {
            changedStrokes = new StrokeCollection();
            // The loop walks a snapshot made by Clone because strokes is edited inside it, so
            // pieces appended to strokes are never revisited.
            foreach (Stroke stroke in strokes.Clone())
            {
                // stylusPointsOutsideLasso holds the points that JudgePointInnerContainer reports
                // inside the lasso; a stroke with none is left alone.
                System.Windows.Input.StylusPoint[] stylusPointsOutsideLasso = stroke.StylusPoints.Where(o =>
                {
                    return lassoPoints.ToArray().JudgePointInnerContainer(new System.Windows.Point(o.X, o.Y));
                }).ToArray();
                if (stylusPointsOutsideLasso.Length > 0)
                {
                    StylusPointCollection stylusPoints = new StylusPointCollection();
                    StylusPointCollection stylusPoints1 = new StylusPointCollection();
                    StylusPointCollection stylusPoints2 = new StylusPointCollection();
                    bool flag = false;
                    bool flag1 = false;

                    // Points are split in order: inside points before the first outside point go
                    // to stylusPoints1, inside points after it go to stylusPoints2, and outside
                    // points go to stylusPoints. For in,in,out,in,out,in each list gets 2 points,
                    // and both later inside points join stylusPoints2 as one piece.
                    foreach (System.Windows.Input.StylusPoint sp in stroke.StylusPoints)
                    {
                        if (lassoPoints.ToArray().JudgePointInnerContainer(new System.Windows.Point(sp.X, sp.Y)))
                        {
                            flag = true;
                            if (flag1 == false)
                            {
                                stylusPoints1.Add(sp);
                                continue;
                            }
                            else
                            {
                                stylusPoints2.Add(sp);
                            }
                        }
                        else
                        {
                            flag1 = true;
                            stylusPoints.Add(sp);
                        }
                    }
                    if (flag == false)
                    {
                        stylusPoints.Add(stroke.StylusPoints.Last());
                        var ss = new Stroke(stylusPoints, stroke.DrawingAttributes);
                        ss.SetStrokeID(stroke.GetStrokeID());
                        strokes.Add(ss);
                    }
                    else
                    {
                        // A lone point is doubled so the piece passes the Count() > 1 test below
                        // and is kept as a dot.
                        if (stylusPoints1.Count() == 1)
                            stylusPoints1.Add(stylusPoints1[0]);
                        if (stylusPoints2.Count() == 1)
                            stylusPoints2.Add(stylusPoints2[0]);
                        if (stylusPoints1.Count() > 1)
                        {
                            var ss = new Stroke(stylusPoints1, stroke.DrawingAttributes);
                            // Each new piece gets a fresh Guid, so the removal below cannot match
                            // it.
                            ss.SetStrokeID();
                            strokes.Add(ss);
                        }
                        if (stylusPoints2.Count() > 1)
                        {
                            var ss = new Stroke(stylusPoints2, stroke.DrawingAttributes);
                            ss.SetStrokeID();
                            strokes.Add(ss);
                        }
                    }
                    // Removes the first stroke in the live collection whose ID equals the
                    // original's. Strokes that share an ID, such as several reading as Guid.Empty,
                    // are told apart only by position, and First throws if no stroke matches.
                    strokes.Remove(strokes.First(o => o.GetStrokeID() == stroke.GetStrokeID()));
                    // changedStrokes receives the snapshot copy of the original stroke, not a
                    // piece.
                    changedStrokes.Add(stroke);
                }
            }
            // Returns the same collection instance that was passed in.
            return strokes;
        }
        /// <summary>
        /// Counts signed crossings of the edges V[i] to V[i+1] for i below Length - 1, so the
        /// closing edge from the last point back to the first is only tested when the caller
        /// repeats the first point at the end. The result is true for an odd winding number: -1
        /// counts as inside, while a point circled twice in the same direction counts as outside.
        /// </summary>
        public static bool JudgePointInnerContainer(this System.Windows.Point[] points, System.Windows.Point p)
        {
            int wn = 0;    // the winding number counter  

            int n = points.Length - 1;// 2D polygon with n vertices  
                                      // loop through all edges of the polygon  
            for (int i = 0; i < n; i++)
            {   // edge from V[i] to V[i+1]  
                if (points[i].Y <= p.Y)
                {          // start Y <= P.Y  
                    if (points[i + 1].Y > p.Y)        // an upward crossing  
                        if (IsLeft(points[i], points[i + 1], p) > 0)  // P left of edge  
                            ++wn;            // have a valid up intersect  
                }
                else
                {                        // start Y > P.Y (no test needed)  
                    if (points[i + 1].Y <= p.Y)       // a downward crossing  
                        if (IsLeft(points[i], points[i + 1], p) < 0)  // P right of edge  
                            --wn;            // have a valid down intersect  
                }
            }
            return wn % 2 != 0;
        }

        /// <summary>
        /// Cross product of P1 - P0 and P2 - P0; its sign tells which side of the line P1 to P2 the
        /// point P0 is on. The int cast truncates toward zero, so a value between -1 and 1 counts
        /// as on the line and no crossing is counted.
        /// </summary>
        private static int IsLeft(System.Windows.Point P1, System.Windows.Point P2, System.Windows.Point P0)
        {
            return (int)((P1.X - P0.X) * (P2.Y - P0.Y) - (P2.X - P0.X) * (P1.Y - P0.Y));
        }

        /// <summary>
        ///  判断是否在多边形内
        /// </summary>
        /// <param name="fencePnts">多边形坐标</param>
        /// <param name="pnt1">是判断的坐标</param>
        public static bool PointInFences(this System.Windows.Point[] fencePnts, System.Windows.Point pnt1)
        {
            int N = fencePnts.Length;
            bool boundOrVertex = true; //如果点位于多边形的顶点或边上，也算做点在多边形内，直接返回true
            int intersectCount = 0;//cross points count of x 
            const double precision = 2e-10; //浮点类型计算时候与0比较时候的容差
            System.Windows.Point p1, p2;//neighbour bound vertices
            System.Windows.Point p = pnt1; //当前点

            // Casts a ray toward +X. Each edge from p1 to p2, wrapping from the last vertex back
            // to the first through i % N, that the horizontal line through p crosses to the right
            // of p adds a crossing, and an odd total means inside. A point on a vertex or an edge
            // returns boundOrVertex, which is true.
            p1 = fencePnts[0];//left vertex        
            for (int i = 1; i <= N; ++i)//check all rays
            {
                if (p == p1)
                {
                    return boundOrVertex;//p is an vertex 
                }

                p2 = fencePnts[i % N];//right vertex            
                // Edges lying wholly above or below p's Y are skipped.
                if (p.Y < Math.Min(p1.Y, p2.Y) || p.Y > Math.Max(p1.Y, p2.Y))//ray is outside of our interests
                {
                    p1 = p2;
                    continue;//next ray left point
                }

                if (p.Y > Math.Min(p1.Y, p2.Y) && p.Y < Math.Max(p1.Y, p2.Y))//ray is crossing over by the algorithm (common part of)
                {
                    if (p.X <= Math.Max(p1.X, p2.X))//x is before of ray
                    {
                        if (p1.Y == p2.Y && p.X >= Math.Min(p1.X, p2.X))//overlies on a horizontal ray
                        {
                            return boundOrVertex;
                        }

                        // A vertical edge at p.X means p lies on it; a vertical edge to the right
                        // of p is a crossing.
                        if (p1.X == p2.X)//ray is vertical                    
                        {
                            if (p1.X == p.X)//overlies on a vertical ray
                            {
                                return boundOrVertex;
                            }
                            else//before ray
                                ++intersectCount;
                        }
                        else//cross point on the left side
                        {
                            // X where the edge meets p's horizontal line: edge (0,0)-(10,10) and p
                            // (3,5) give xinters 5, so p lies left of the edge and a crossing is
                            // counted.
                            double xinters = (p.Y - p1.Y) * (p2.X - p1.X) / (p2.Y - p1.Y) + p1.X;//cross point of x                        
                            if (Math.Abs(p.X - xinters) < precision)//overlies on a ray
                                return boundOrVertex;

                            if (p.X < xinters)//before ray
                                ++intersectCount;
                        }
                    }
                }
                else//special case when ray is crossing throw the vertex
                {
                    // p.Y equals an endpoint and is handled when it equals p2.Y with p2 on or
                    // right of p. If p1 and the next vertex p3 lie on opposite sides of p's line,
                    // or on it, the ray passes through the vertex and counts once; if both lie on
                    // one side it only touches the vertex and counts twice, leaving the parity
                    // unchanged. For example, p1.Y 0, p2.Y 5 and p3.Y 10 with p.Y 5 count once.
                    if (p.Y == p2.Y && p.X <= p2.X)//p crossing over p2
                    {
                        System.Windows.Point p3 = fencePnts[(i + 1) % N]; //next vertex                                                    
                        if (p.Y >= Math.Min(p1.Y, p3.Y) && p.Y <= Math.Max(p1.Y, p3.Y))//p.Y lies between p1.Y & p3.Y
                        {
                            ++intersectCount;
                        }
                        else
                        {
                            intersectCount += 2;
                        }
                    }
                }
                p1 = p2;//next ray left point
            }

            if (intersectCount % 2 == 0)//偶数在多边形外
            {
                return false;
            }
            else //奇数在多边形内
            {
                return true;
            }
        }
        public static void Unselect(this ContentControl element)
        {
            // Selection is shown only through BorderThickness: Select sets 2 on every side and
            // Unselect sets 0.
            element.BorderThickness = new Thickness(0);
        }
        public static bool IsSelected(this ContentControl element)
        {
            // Only the left thickness is read, so any control with a non-zero left border reads as
            // selected.
            return element.BorderThickness.Left != 0;
        }
        public static List<ElementEx> ToElementEx(this List<ElementData> elementDatas)
        {
            List<ElementEx> list = new List<ElementEx>();
            // Null or empty input gives an empty list; only ImageElement entries are converted,
            // and null results are dropped.
            if (elementDatas == null || elementDatas.Count() <= 0)
                return list;

            for (int i = 0; i < elementDatas.Count; i++)
            {
                switch (elementDatas[i].Type)
                {
                    case "ImageElement":
                        ElementEx data = elementDatas[i].ToElementEx();
                        if (data != null)
                            list.Add(data);
                        break;
                    default:
                        break;
                }
            }
            return list;
        }
        public static void Select(this ContentControl element)
        {
            element.BorderThickness = new Thickness(2);
        }
        public static System.Windows.Media.Matrix GetTransformFromRectToRect(this Rect src, Rect dst)
        {
            // Only the two sizes are used; the rectangles' positions are ignored.
            return src.Size.GetTransformFromRectToRect(dst.Size);
        }
        public static System.Windows.Media.Matrix GetTransformFromRectToRect(this Size src, Size dst)
        {
            // The scale is dst divided by the primary monitor's full-screen client size from
            // SystemParameters, not by src: if that width is 1920 and dst.Width is 960, M11 is
            // 0.5. M12 and M21 are zero, so there is no rotation or shear.
            System.Windows.Media.Matrix matrix = new System.Windows.Media.Matrix();
            System.Windows.Point FPOffset; //对世界坐标转设备坐标的偏移处理
            System.Windows.Point FSOffset; //对世界坐标转设备坐标的偏移处理


            double FWTopTmp = 0d; //暂时存储世界坐标
            double FWLeftTmp = 0d; //暂时存储世界坐标
            double FWHeightTmp = System.Windows.SystemParameters.FullPrimaryScreenHeight;
            double FWWidthTmp = System.Windows.SystemParameters.FullPrimaryScreenWidth;

            double FHeightRatio = dst.Height / FWHeightTmp;
            double FWidthRatio = dst.Width / FWWidthTmp;

            matrix.M11 = FWidthRatio;
            matrix.M12 = 0;
            matrix.M21 = 0;
            matrix.M22 = FHeightRatio;

            FSOffset = new System.Windows.Point();
            FSOffset.X = src.Width * FWLeftTmp;
            FSOffset.Y = src.Height * FWTopTmp;

            FPOffset = new System.Windows.Point();
            FPOffset.X = dst.Width * FWLeftTmp;
            FPOffset.Y = dst.Height * FWTopTmp;

            // Both offsets multiply their sizes by the zero temporaries, so OffsetX and OffsetY
            // come out 0 and the matrix is a pure scale.
            matrix.OffsetX = FSOffset.X - FPOffset.X;
            matrix.OffsetY = FSOffset.Y - FPOffset.Y;
            return matrix;
        }

        public static bool Transform(this ClipGroupData sourceData, Size targetSize)
        {
            // BorderBound's X and Y are used as the source width and height.
            var sourceSize = new Size(sourceData.BorderBound.X, sourceData.BorderBound.Y);
            var mat = sourceSize.GetTransformFromRectToRect(targetSize);
            // The inverse divides by the ratios: with a screen width of 1920 and a target width of
            // 960, M11 becomes 2. Invert throws if the matrix cannot be inverted, e.g. when
            // targetSize has a zero side.
            mat.Invert();
            sourceData.BorderBound.TransformFromWorldToDevice();
            // The group's bound is converted first; each clip then gets the inverted matrix, after
            // which its bounds, strokes and elements go through TransformFromWorldToDevice. The
            // method returns true whenever it completes.
            if(sourceData.ClipDatas!=null)
            foreach (var clip in sourceData.ClipDatas)
                {
                    clip.Transform(mat);
                clip.BorderBounds.TransformFromWorldToDevice();
                if (clip.Strokes!=null)
                    foreach (var stroke in clip.Strokes)
                        {
                            stroke.TransformFromWorldToDevice();
                        }
                    if (clip.Elements!=null)
                    foreach (var element in clip.Elements)
                        {
                            element.TransformFromWorldToDevice();
                        }
                }
            return true;
        }
        public static void Transform(this ClipData clipData, System.Windows.Media.Matrix matrix)
        {
            // The new render transform is old * matrix, which in WPF's row-vector order applies
            // the old transform first: an old shift of (10,0) followed by a scale of 2 maps the
            // origin to (20,0).
            clipData.RenderTransform = (clipData.RenderTransform.ToMatrix() * matrix).ToData();
            if (clipData.Strokes != null)
                foreach (var stroke in clipData.Strokes)
                {
                    stroke.Transform(matrix);
                }
            if (clipData.Elements != null)
            {
                foreach (var element in clipData.Elements)
                {
                    element.Transform(matrix);
                }
            }
        }
        public static Point<double> Transform(this Point<double> point, System.Windows.Media.Matrix matrix)
        {
            var result = new Point<double>();
            // X is computed from M11 and M12 and Y from M21 and M22, each plus its offset; with
            // M11 2, M22 3, zero M12 and M21 and offsets (5,1), the point (1,1) becomes (7,4).
            result.X = matrix.M11 * point.X + matrix.M12 * point.Y + matrix.OffsetX;
            result.Y = matrix.M21 * point.X + matrix.M22 * point.Y + matrix.OffsetY;
            return result;
        }
        public static void Transform(this List<Point<float>> points, System.Windows.Media.Matrix matrix)
        {
            // Assigning point.X inside foreach compiles only because Point<float> is a reference
            // type, so each list item is updated in place; values pass through double and are
            // narrowed back to float.
            foreach (var point in points)
            {
                var p = new Point<double>() { X = point.X, Y = point.Y };
                var p1 = p.Transform(matrix);
                point.X = (float)p1.X;
                point.Y = (float)p1.Y;
            }
        }
        public static void NotNullable(this object obj, string propertyName = null)
        {
            // A string counts as empty when it is null or ""; any other object only when it is
            // null. Nothing is thrown: the message with propertyName is logged through
            // Diagnostics.Trace.Error.
            if (obj is string ? string.IsNullOrEmpty(obj as string) : obj == null)
                Diagnostics.Trace.Error(new Exception(propertyName + " is Empty"));
        }
        public static void Dispose(this ContentControl ctrl)
        {
            // Only ImageElement controls are disposed; other controls are left as they are.
            if (ctrl is ImageElement)
            {
                var imageElement = ctrl as ImageElement;
                imageElement.Dispose();
            }
        }
        public static ClipDataShell ToDataShell(this Clip clip)
        {
            // Builds the metadata shell from a live clip, packing the background with ToArgb and
            // flattening the live render transform; Strokes and Elements are not filled in.
            return new ClipDataShell()
            {
                Title = clip.Title,
                CreateTime = clip.CreateTime,
                Id = clip.Id,
                RenderBackground = clip.RenderBackground.Value.ToArgb(),
                RenderTransform = clip.RenderTransform.Value.ToData(),
                Keywords = clip.Keywords,
                Style = clip.Style,
                ClipFlag = clip.ClipFlag
            };
        }
        public static ClipGroup ToClipGroup(this ClipGroupData clipGroupData)
        {
            // The thumbnail is converted with CreateBitmapDataFromPicture, and EditorIdManager is
            // a new object holding the same four collections; ClipIds and clip contents are not
            // copied.
            return new ClipGroup()
            {
                Id = clipGroupData.Id,
                CreateBrushType = clipGroupData.CreateBrushType,
                CreateBy = clipGroupData.CreateBy,
                CreateTime = clipGroupData.CreateTime,
                Keywords = clipGroupData.Keywords,
                Style = clipGroupData.Style,
                Title = clipGroupData.Title,
                Thumbnail = clipGroupData.Thumbnail.CreateBitmapDataFromPicture(),
                EditorIdManager = new EditorIdManager() { Barrages = clipGroupData.EditorIdManager.Barrages, Clips = clipGroupData.EditorIdManager.Clips, Polls = clipGroupData.EditorIdManager.Polls, Rankings = clipGroupData.EditorIdManager.Rankings },
                Height = clipGroupData.Height,
                Width = clipGroupData.Width,
                Length = clipGroupData.Length,
                ZipPath = clipGroupData.ZipPath,
            };
        }
        public static void ToClipGroup(this ClipGroupData clipGroupData, ClipGroup group)
        {
            // Fills an existing group in place; its EditorIdManager must already exist, because
            // only its four properties are assigned.
            group.Id = clipGroupData.Id;
            group.CreateBrushType = clipGroupData.CreateBrushType;
            group.CreateBy = clipGroupData.CreateBy;
            group.CreateTime = clipGroupData.CreateTime;
            group.Keywords = clipGroupData.Keywords;
            group.Style = clipGroupData.Style;
            group.Title = clipGroupData.Title;
            group.Thumbnail = clipGroupData.Thumbnail.CreateBitmapDataFromPicture();
            group.EditorIdManager.Barrages = clipGroupData.EditorIdManager.Barrages;
            group.EditorIdManager.Clips = clipGroupData.EditorIdManager.Clips;
            group.EditorIdManager.Polls = clipGroupData.EditorIdManager.Polls;
            group.EditorIdManager.Rankings = clipGroupData.EditorIdManager.Rankings;
            group.Height = clipGroupData.Height;
            group.Width = clipGroupData.Width;
            group.ZipPath = clipGroupData.ZipPath;
            group.Length = clipGroupData.Length;
        }
        public static ClipGroupDataShell ToDataShell(this ClipGroup clipGroup)
        {
            // Maps the other way, converting the thumbnail back through
            // CreatePictureFromBitmapData; ClipIds is not set.
            return new ClipGroupDataShell()
            {
                Id = clipGroup.Id,
                CreateBrushType = clipGroup.CreateBrushType,
                CreateBy = clipGroup.CreateBy,
                CreateTime = clipGroup.CreateTime,
                Keywords = clipGroup.Keywords,
                Style = clipGroup.Style,
                Title = clipGroup.Title,
                Thumbnail = clipGroup.Thumbnail.CreatePictureFromBitmapData(),
                EditorIdManager = new EditorIdManager() { Barrages = clipGroup.EditorIdManager.Barrages, Clips = clipGroup.EditorIdManager.Clips, Polls = clipGroup.EditorIdManager.Polls, Rankings = clipGroup.EditorIdManager.Rankings },
                Height = clipGroup.Height,
                Length = clipGroup.Length,
                Width = clipGroup.Width,
                ZipPath = clipGroup.ZipPath
            };
        }
        public static ClipGroupDataShell ToDataShell(this ClipGroupData clipGroup)
        {
            // No conversion happens: Thumbnail and EditorIdManager are the same objects as in the
            // source, ClipIds is carried over, and ZipPath is not set.
            return new ClipGroupDataShell()
            {
                Id = clipGroup.Id,
                CreateBrushType = clipGroup.CreateBrushType,
                CreateBy = clipGroup.CreateBy,
                CreateTime = clipGroup.CreateTime,
                Keywords = clipGroup.Keywords,
                Style = clipGroup.Style,
                Title = clipGroup.Title,
                Thumbnail = clipGroup.Thumbnail,
                EditorIdManager = clipGroup.EditorIdManager,
                Height = clipGroup.Height,
                ClipIds = clipGroup.ClipIds,
                Length = clipGroup.Length,
                Width = clipGroup.Width,
            };
        }
        public static ClipGroup ToClipGroup(this ClipGroupDataShell clipGroupData)
        {
            // Same mapping as the ClipGroupData overload, read from a shell; ClipIds is not
            // copied.
            return new ClipGroup()
            {
                Id = clipGroupData.Id,
                CreateBrushType = clipGroupData.CreateBrushType,
                CreateBy = clipGroupData.CreateBy,
                CreateTime = clipGroupData.CreateTime,
                Keywords = clipGroupData.Keywords,
                Style = clipGroupData.Style,
                Title = clipGroupData.Title,
                Thumbnail = clipGroupData.Thumbnail.CreateBitmapDataFromPicture(),
                EditorIdManager = new EditorIdManager() { Barrages = clipGroupData.EditorIdManager.Barrages, Clips = clipGroupData.EditorIdManager.Clips, Polls = clipGroupData.EditorIdManager.Polls, Rankings = clipGroupData.EditorIdManager.Rankings },
                Height = clipGroupData.Height,
                Length = clipGroupData.Length,
                Width = clipGroupData.Width,
                ZipPath = clipGroupData.ZipPath
            };
        }
        public static void ToClipGroup(this ClipGroupDataShell clipGroupData, ClipGroup group)
        {
            // In-place variant for shells; the target group's EditorIdManager must be non-null.
            group.Id = clipGroupData.Id;
            group.CreateBrushType = clipGroupData.CreateBrushType;
            group.CreateBy = clipGroupData.CreateBy;
            group.CreateTime = clipGroupData.CreateTime;
            group.Keywords = clipGroupData.Keywords;
            group.Style = clipGroupData.Style;
            group.Title = clipGroupData.Title;
            group.Thumbnail = clipGroupData.Thumbnail.CreateBitmapDataFromPicture();
            group.EditorIdManager.Barrages = clipGroupData.EditorIdManager.Barrages;
            group.EditorIdManager.Clips = clipGroupData.EditorIdManager.Clips;
            group.EditorIdManager.Polls = clipGroupData.EditorIdManager.Polls;
            group.EditorIdManager.Rankings = clipGroupData.EditorIdManager.Rankings;
            group.Height = clipGroupData.Height;
            group.Width = clipGroupData.Width;
            group.ZipPath = clipGroupData.ZipPath;
            group.Length = clipGroupData.Length;
        }
        public static ClipGroupData ToClipGroupData(this ClipGroupDataShell clipGroupData)
        {
            // Shares Thumbnail, EditorIdManager and the ClipIds list with the shell; ZipPath and
            // ClipDatas are left unset.
            return new ClipGroupData()
            {
                Id = clipGroupData.Id,
                CreateBrushType = clipGroupData.CreateBrushType,
                CreateBy = clipGroupData.CreateBy,
                CreateTime = clipGroupData.CreateTime,
                Keywords = clipGroupData.Keywords,
                Style = clipGroupData.Style,
                Title = clipGroupData.Title,
                Thumbnail = clipGroupData.Thumbnail,
                EditorIdManager = clipGroupData.EditorIdManager,
                Height = clipGroupData.Height,
                Length = clipGroupData.Length,
                Width = clipGroupData.Width,
                ClipIds = clipGroupData.ClipIds
            };
        }
        public static ClipData ToData(this ClipDataShell clipDataShell)
        {
            // Strokes and Elements are the same list objects as the shell's, so a change through
            // one is seen through the other.
            return new ClipData()
            {
                Title = clipDataShell.Title,
                CreateTime = clipDataShell.CreateTime,
                Id = clipDataShell.Id,
                RenderBackground = clipDataShell.RenderBackground,
                RenderTransform = clipDataShell.RenderTransform,
                Keywords = clipDataShell.Keywords,
                Style = clipDataShell.Style,
                ClipFlag = clipDataShell.ClipFlag,
                Strokes = clipDataShell.Strokes,
                Elements = clipDataShell.Elements
            };
        }
        public static ClipDataShell ToDataShell(this ClipData clipDataShell)
        {
            // As in ToData above, the Strokes and Elements lists are shared rather than rebuilt.
            ClipDataShell clip = new ClipDataShell() { Title = clipDataShell.Title, CreateTime = clipDataShell.CreateTime, Id = clipDataShell.Id, RenderBackground = clipDataShell.RenderBackground, RenderTransform = clipDataShell.RenderTransform, Keywords = clipDataShell.Keywords, Style = clipDataShell.Style, ClipFlag = clipDataShell.ClipFlag };
            clip.Strokes = clipDataShell.Strokes;
            clip.Elements = clipDataShell.Elements;
            return clip;
        }
        public static ClipGroupData ToData(this ClipGroup clipGroup)
        {
            // The thumbnail is converted to picture data and EditorIdManager is rebuilt from the
            // four collections; ZipPath is not set.
            var clipGroupnew = new ClipGroupData()
            {
                Id = clipGroup.Id,
                Keywords = clipGroup.Keywords,
                Style = clipGroup.Style,
                Title = clipGroup.Title,
                CreateTime = clipGroup.CreateTime,
                CreateBy = clipGroup.CreateBy,
                CreateBrushType = clipGroup.CreateBrushType,
                Thumbnail = clipGroup.Thumbnail.CreatePictureFromBitmapData(),
                Height = clipGroup.Height,
                Length = clipGroup.Length,
                Width = clipGroup.Width,
                EditorIdManager = new EditorIdManager() { Barrages = clipGroup.EditorIdManager.Barrages, Clips = clipGroup.EditorIdManager.Clips, Polls = clipGroup.EditorIdManager.Polls, Rankings = clipGroup.EditorIdManager.Rankings }
            };
            // Loaded clips take precedence: ClipIds and ClipDatas are both rebuilt from Clips,
            // each clip serialized with the default non-local ToData. Without loaded clips only
            // the existing ClipIds list is carried over and ClipDatas stays unset.
            if (clipGroup.Clips != null)
            {
                clipGroupnew.ClipIds = clipGroup.Clips.Select(o =>
                {
                    return o.Id;
                }).ToList();
                clipGroupnew.ClipDatas = clipGroup.Clips.Select(o =>
                {
                    return o.ToData();
                }).ToList();
            }
            else if (clipGroup.ClipIds != null)
                clipGroupnew.ClipIds = clipGroup.ClipIds;

            return clipGroupnew;
        }
        public static Clip ToClip(this ClipData clipData)
        {
            // Rebuilds a live clip on an InkCanvas of the fixed page size with the saved render
            // transform. Image entries whose cached files are missing produce no control. Each
            // control then gets a new Guid in Tag, replacing the IsMask flag or element that
            // ToElement left there.
            InkCanvas canvas = new InkCanvas() { Width = Page.ISEPAD_WIDTH, Height = Page.ISEPAD_HEIGHT, RenderTransform = new MatrixTransform(clipData.RenderTransform.ToMatrix()) };
            if (clipData.Strokes != null)
                canvas.Strokes.Add(clipData.Strokes.ToStrokeCollection());
            if (clipData.Elements != null)
            {
                foreach (var element in clipData.Elements.ToElementEx().ToElement())
                {
                    ((ContentControl)element).SetUIElementID();
                    canvas.Children.Add(element);
                }
            }
            // The Id and RenderBackground of clipData are not set on the new Clip.
            return new Clip(canvas)
            {
                Title = clipData.Title,
                Keywords = clipData.Keywords,
                Style = clipData.Style,
                BackgroundResourcePath = clipData.BackgroundResourcePath,
                CreateTime = clipData.CreateTime,
                ClipFlag = clipData.ClipFlag
            };
        }
        public static void ToClip(this ClipData clipData, Clip clip)
        {
            // Resets an existing clip in place: strokes and children are cleared before new ones
            // are added, so none of the earlier content remains.
            clip.Width = Page.ISEPAD_WIDTH;
            clip.Height = Page.ISEPAD_HEIGHT;
            clip.RenderTransform = new MatrixTransform(clipData.RenderTransform.ToMatrix());
            clip.Strokes.Clear();
            if (clipData.Strokes != null)
                clip.Strokes.Add(clipData.Strokes.ToStrokeCollection());
            clip.Children.Clear();
            if (clipData.Elements != null)
                foreach (var element in clipData.Elements.ToElementEx().ToElement())
                {
                    ((ContentControl)element).SetUIElementID();
                    clip.Children.Add(element);
                }
            clip.Title = clipData.Title;
            clip.Keywords = clipData.Keywords;
            clip.Style = clipData.Style;
            clip.BackgroundResourcePath = clipData.BackgroundResourcePath;
            clip.CreateTime = clipData.CreateTime;
            clip.ClipFlag = clipData.ClipFlag;
        }
        public static Clip ToClipShell(this ClipDataShell clipData)
        {
            // When a cached file named after the Id exists, the whole Clip is decompressed from it
            // using ClipFlag; the existence check uses UserManager.ClipCachedPath while the read
            // uses ProductContext.ClipCachedPath. Otherwise an empty clip with the shell's
            // metadata is returned, marked IsDirty.
            if (File.Exists(UserManager.ClipCachedPath + clipData.Id.ToString()))
            {
                return CompressHelper.Decompress<Clip>(ProductContext.ClipCachedPath + clipData.Id, clipData.ClipFlag);
            }
            else
            {
                InkCanvas canvas = new InkCanvas() { Width = Page.ISEPAD_WIDTH, Height = Page.ISEPAD_HEIGHT, RenderTransform = new MatrixTransform(clipData.RenderTransform.ToMatrix()) };
                return new Clip(canvas)
                {
                    Title = clipData.Title,
                    Keywords = clipData.Keywords,
                    Style = clipData.Style,
                    BackgroundResourcePath = clipData.BackgroundResourcePath,
                    CreateTime = clipData.CreateTime,
                    ClipFlag = clipData.ClipFlag,
                    IsDirty = true,
                    Strokes = new StrokeCollection(),
                };
            }
        }
        public static ClipData ToData(this Clip clip, bool local = false)
        {
            // RenderBackground is fixed at 0xffffff, which has no alpha bits, so ToColor reads it
            // back as white with alpha 0. Elements go through ToData, which skips controls without
            // a Guid, and then ToElementData with the local flag; null results are removed.
            ClipData clipnew = new ClipData() { Title = clip.Title, CreateTime = clip.CreateTime, Id = clip.Id, RenderBackground = 0xffffff, RenderTransform = clip.RenderTransform.Value.ToData(), Keywords = clip.Keywords, Style = clip.Style, BackgroundResourcePath = clip.BackgroundResourcePath, ClipFlag = clip.ClipFlag, Strokes = clip.Strokes.ToStrokeData(), Elements = clip.Children.OfType<ContentControl>().ToData().Select(m =>
                 {
                     return m.ToElementData(local);
                 }).Where(e =>
                 {
                     return e != null;
                 }).ToList() };

            return clipnew;
        }
        public static void Save(this ClipManager manager, string fileName)
        {
            // Overwrites or creates the file, and the using block closes the stream after
            // manager.Save has written to it.
            using (FileStream fs = new FileStream(fileName, FileMode.Create))
            {
                manager.Save(fs);
            }
        }
        public static bool SaveAsPdf(this ClipManager clipManager, string path)
        {
            // Each clip shell is rendered to an image file at page size and added as a full-page
            // PNG on a page of that size; shells whose render returns null or empty are skipped.
            // Any exception is logged and the method returns false.
            try
            {
                using (var document = new iTextSharp.text.Document())
                using (var writer = iTextSharp.text.pdf.PdfWriter.GetInstance(document, new FileStream(path, FileMode.Create)))
                {
                    document.Open();
                    foreach (var clipData in clipManager.ClipsShell)
                    {
                        // ToClipShell loads a cached clip when one exists and otherwise an empty
                        // page; the string SaveAsImage returns is opened below as an image file.
                        var image = clipData.ToClipShell().SaveAsImage(new Size(Page.ISEPAD_WIDTH, Page.ISEPAD_HEIGHT));
                        if (!string.IsNullOrEmpty(image))
                        {
                            document.Open();
                            // The page size is set before NewPage so that the new page uses it.
                            document.SetPageSize(new iTextSharp.text.Rectangle((float)Page.ISEPAD_WIDTH, (float)Page.ISEPAD_HEIGHT));
                            document.NewPage();
                            iTextSharp.text.Image pdfImage = iTextSharp.text.Image.GetInstance(image == null ? new System.Drawing.Bitmap((int)Page.ISEPAD_WIDTH, (int)Page.ISEPAD_HEIGHT) : System.Drawing.Image.FromFile(image), System.Drawing.Imaging.ImageFormat.Png);
                            pdfImage.Alignment = iTextSharp.text.Image.ALIGN_CENTER;
                            pdfImage.ScaleAbsolute((float)Page.ISEPAD_WIDTH, (float)Page.ISEPAD_HEIGHT);
                            document.Add(pdfImage);
                            GC.Collect();
                        }
                    }
                    document.Close();
                    writer.Close();
                }
                return true;
            }
            catch (Exception ex)
            {
                Diagnostics.Trace.Error(ex);
            }

            return false;
        }
        public static string SaveAsImage(this Clip clip, Size orignalSize, double angle = 0, bool ingoreRenderMatrix = false)
        {
            // Renders with a white background and lets Save write the result at orignalSize,
            // returning the string Save produces.
            return clip.RenderToBitmap(Brushes.White, angle, ingoreRenderMatrix).Save(orignalSize);
        }
        public static string SaveAsImage(this ClipData clip, Size orignalSize, double angle = 0, bool ingoreRenderMatrix = false)
        {
            // This overload passes a fixed destSize of 1280 by 720.
            return clip.ToBitmapSource(Brushes.White, orignalSize, new Size(1280, 720), angle: angle, ingoreRenderMatrix: ingoreRenderMatrix).Save(orignalSize);
        }
        public static string SaveAsImage(this ClipData clip, Size orignalSize, Size destSize, double angle = 0, bool ingoreRenderMatrix = false)
        {
            return clip.ToBitmapSource(Brushes.White, orignalSize, destSize, angle: angle, ingoreRenderMatrix: ingoreRenderMatrix).Save(orignalSize);
        }
        public static bool? ShowDialog(this UserControl userControl, string title, bool showMask, Window owner = null, IEnumerable<CommandDataModel> commands = null, bool hideCloseButton = false, bool hideBackButton = true, object obj = null)
        {
            // Forwards to the shared ProductContext.PopupWindow, and the result is whatever that
            // window's ShowDialog returns.
            return ProductContext.PopupWindow.ShowDialog(title, userControl, showMask, owner, commands, hideCloseButton, hideBackButton, obj);
        }
        public static void ShowWindow(this UserControl userControl, string title, bool showMask, Window owner = null, IEnumerable<CommandDataModel> commands = null, bool hideCloseButton = false, bool hideBackButton = true, object obj = null)
        {
            ProductContext.PopupWindow.Show(title, userControl, showMask, owner, commands, hideCloseButton, hideBackButton, obj);
        }
        public static void ShowMask(this UIElement element, bool clickDismiss = false, Action dismissCallBack = null)
        {
            MaskLayerControl.Presenter.ShowMask(element, clickDismiss, dismissCallBack);
        }
        public static void HideMask(this UIElement element)
        {
            MaskLayerControl.Presenter.HideMask(element);

        }
        public static bool? ShowDialog(this UserControl userControl, Window owner = null, string title = "")
        {
            // Always shows the mask.
            return ProductContext.PopupWindow.ShowDialog(title, userControl, true, owner);
        }
        public static bool? ShowDialog(this UserControl userControl)
        {
            // Shows the mask with no title and no owner.
            return ProductContext.PopupWindow.ShowDialog(string.Empty, userControl, true);
        }
        public static void CloseDialog(this UserControl userControl)
        {
            ProductContext.PopupWindow.Close(userControl);
        }
        public static void SendMsg(this InkPad.Common.Net.AsyncTcpClient client, byte[] bytes)
        {
            // Sends the whole array, starting at offset 0.
            client.SendMsg(bytes, 0, bytes.Length);
        }
        public static void Fit2Clip(this ImageElementEx data, Clip clip)
        {
            // An image whose X offset lies past the clip's right edge is pulled back to 20 units
            // inside it and halved in scale: with width 1000, OffsetX 1200 and M11 1 it gets
            // OffsetX 980 and M11 0.5. The Y test runs on the updated matrix, so an image past
            // both edges ends at a quarter scale. Matrix is a struct, so the whole property is
            // reassigned.
            if (data.Matrix.OffsetX > clip.Width)
            {
                data.Matrix = new System.Windows.Media.Matrix(data.Matrix.M11/2, data.Matrix.M12, data.Matrix.M21, data.Matrix.M22/2, clip.Width - 20, data.Matrix.OffsetY);
            }
            if (data.Matrix.OffsetY > clip.Height)
            {
                data.Matrix = new System.Windows.Media.Matrix(data.Matrix.M11/2, data.Matrix.M12, data.Matrix.M21, data.Matrix.M22/2, data.Matrix.OffsetX, clip.Height - 20);
            }
        }
        public static Rect GetBounds(this ClipData clipData)
        {
            // Builds a throwaway canvas as ToClip does and returns the page rectangle at (0,0),
            // grown by the UnionStrokeCollection and UnionUIElementCollection helpers.
            InkCanvas canvas = new InkCanvas() { Width = Page.ISEPAD_WIDTH, Height = Page.ISEPAD_HEIGHT, RenderTransform = new MatrixTransform(clipData.RenderTransform.ToMatrix()) };
            if (clipData.Strokes != null)
                canvas.Strokes.Add(clipData.Strokes.ToStrokeCollection());
            if (clipData.Elements != null)
                foreach (var element in clipData.Elements.ToElementEx().ToElement())
                {
                    ((ContentControl)element).SetUIElementID();
                    canvas.Children.Add(element);
                }
            return new Rect(new Size(Page.ISEPAD_WIDTH, Page.ISEPAD_HEIGHT)).UnionStrokeCollection(canvas.Strokes).UnionUIElementCollection(canvas.Children); ;
        }
        public static InkCanvas ToInkCanvas(this ClipData clipData, Brush background, Size destSize)
        {
            // Same canvas as ToClip, but with a background, no editing and a hidden cursor, for
            // display only.
            InkCanvas canvas = new InkCanvas() { Width = Page.ISEPAD_WIDTH, Height = Page.ISEPAD_HEIGHT, RenderTransform = new MatrixTransform(clipData.RenderTransform.ToMatrix()), Background = background, UseCustomCursor = false, Cursor = Cursors.None, EditingMode = InkCanvasEditingMode.None };
            if (clipData.Strokes != null)
                canvas.Strokes.Add(clipData.Strokes.ToStrokeCollection());
            if (clipData.Elements != null)
                foreach (var element in clipData.Elements.ToElementEx().ToElement())
                {
                    ((ContentControl)element).SetUIElementID();
                    canvas.Children.Add(element);
                }
            return canvas;
        }
        public static BitmapSource ToBitmapSource(this ClipData clipData, Brush background, Size orignalSize, Size destSize, double angle = 0, bool ingoreRenderMatrix = false, bool isNeedGridlines = false)
        {
            // Strokes and images are drawn straight into a DrawingVisual; the InkCanvas is never
            // shown and only serves GetImageFromVisual when each element is snapshotted.
            var renderTransform = clipData.RenderTransform.ToMatrix();
            InkCanvas canvas = new InkCanvas() { Width = Page.ISEPAD_WIDTH, Height = Page.ISEPAD_HEIGHT, RenderTransform = new MatrixTransform(renderTransform), Background = background, UseCustomCursor = true, Cursor = Cursors.None, EditingMode = InkCanvasEditingMode.None };

            DrawingVisual dv = new DrawingVisual();
            using (DrawingContext dc = dv.RenderOpen())
            {
                // A null background leaves the page area undrawn, so it stays transparent in the
                // output.
                if (background != null)
                    dc.DrawRectangle(background, null, new System.Windows.Rect(0, 0, Page.ISEPAD_WIDTH, Page.ISEPAD_HEIGHT));
                if (clipData.Strokes != null)
                    foreach (var stroke in clipData.Strokes.ToStrokeCollection())
                    {
                        stroke.Draw(dc);
                    }
                // Elements are drawn in reverse list order, so later-drawn ones cover earlier ones
                // and the first element ends up on top.
                if (clipData.Elements != null)
                    foreach (var element in clipData.Elements.ToElementEx().ToElement().Reverse())
                    {
                        element.SetStyle();
                        ((ContentControl)element).SetUIElementID();
                        // Each image is placed where its own transform sends the point that the
                        // clip transform makes of the origin: a clip offset of (10,20) and a plain
                        // element shift of (100,0) put it at (110,20), sized by the element's
                        // Width and Height.
                        dc.DrawImage(canvas.GetImageFromVisual(element as IDrawable), new Rect(element.RenderTransform.Transform(clipData.RenderTransform.ToMatrix().Transform(new System.Windows.Point(0, 0))), new Size(element.Width, element.Height)));
                    }
            }

            // The bitmap is orignalSize in pixels, truncated to int, at 96 DPI. The drawing is
            // painted through a VisualBrush, whose default Fill stretch scales the drawing's
            // bounds to cover the whole Border.
            RenderTargetBitmap bmp = new RenderTargetBitmap((int)orignalSize.Width, (int)orignalSize.Height, 96, 96, PixelFormats.Default);
            var bx = new VisualBrush(dv);
            bmp.Render(new Border() { Width = orignalSize.Width, Height = orignalSize.Height, Background = bx });
            return bmp;
        }

        public static void ShowLoading(this UIElement element)
        {
            // The alignments are copied from the first active window, and the size is the default
            // 60.
            element.ShowLoading(60,
                Application.Current.Windows.OfType<Window>().FirstOrDefault(x => x.IsActive).HorizontalAlignment,
                Application.Current.Windows.OfType<Window>().FirstOrDefault(x => x.IsActive).VerticalAlignment);
        }

        public static void ShowLoading(this UIElement element, double loadingSize = 60,
            HorizontalAlignment horizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment verticalAlignment = VerticalAlignment.Center,
            Thickness? margin = null,
            Size? size = null,
            bool disableElement = false,
            Brush background = null,
            Brush foreground = null)
        {
            //disable element
            if (disableElement)
            {
                // Disabling is only allowed for Panels; any other element throws here.
                if (element is FrameworkElement == false || element is Panel == false)
                    throw new Exception("deferElement is not FrameworkElement or not Panel");

                (element as FrameworkElement).IsEnabled = false;
            }

            //register root controls
            if (element is FrameworkElement == false)
            {
                // An element that is not a FrameworkElement has no ActualWidth to check, so a
                // handler on its window's Loaded event replays any stored context for the element
                // and then detaches. If the element has no window, Window.GetWindow returns null,
                // the subscription fails inside the swallowed try, and nothing is shown.
                try
                {
                    var fe = Window.GetWindow(element);
                    RoutedEventHandler handler = null;
                    handler = new RoutedEventHandler((s, e) =>
                    {
                        var context = list.FirstOrDefault(c => c.Target == element);
                        if (context != null)
                        {
                            element.ShowLoading(context.LoadingSize,
                                context.HorizontalAlignment,
                                context.VerticalAlignment,
                                context.Margin,
                                context.Size,
                                disableElement,
                                background,
                                foreground);
                            list.Remove(context);
                        }
                        var key = s as FrameworkElement;
                        key.Loaded -= handler;
                    });
                    fe.Loaded += handler;
                }
                catch
                {

                }
                return;
            }

            var loadingElement = element as FrameworkElement;
            double width = loadingElement.ActualWidth, height = loadingElement.ActualHeight;
            // A zero width or height means the element is not laid out yet: its settings are
            // queued in the static list and replayed on its Loaded event.
            if (width == 0 || height == 0)
            {
                list.Add(new ShowLoadingContext
                {
                    Target = loadingElement,
                    LoadingSize = loadingSize,
                    HorizontalAlignment = horizontalAlignment,
                    VerticalAlignment = verticalAlignment,
                    Margin = margin,
                    Size = size
                });

                //controls is not loaded or hide control
                RoutedEventHandler handler = null;
                // On Loaded the handler detaches itself, replays the first stored context for this
                // element and then removes it; the replay queues again if the size is still zero.
                // background, foreground and disableElement come from the closure, not from the
                // context.
                handler = new RoutedEventHandler((s, e) =>
                {
                    (s as FrameworkElement).Loaded -= handler;
                    var context = list.FirstOrDefault(c => c.Target == element);
                    if (context != null)
                    {
                        element.ShowLoading(context.LoadingSize,
                            context.HorizontalAlignment,
                            context.VerticalAlignment,
                            context.Margin,
                            context.Size,
                            disableElement,
                            background,
                            foreground);
                        list.Remove(context);
                    }
                });
                loadingElement.Loaded += handler;
                return;
            }

            //region adorner
            var adornerRect = new Rect(-((int)horizontalAlignment % 2 / 2.0) * width,
                -((int)verticalAlignment % 2 / 2.0) * height,
                width,
                height);
            // The rect built above shifts left by half the width for Center or Stretch, whose enum
            // values are odd, and stays at 0 for Left or Right; the vertical shift works the same
            // way. A 200-wide centered element gives X -100. The margin then moves the rect by
            // Left - Right and Top - Bottom, and an explicit size replaces its width and height.
            if (margin != null)
            {
                adornerRect.X += -margin.Value.Right + margin.Value.Left;
                adornerRect.Y += -margin.Value.Bottom + margin.Value.Top;
            }
            if (size != null)
            {
                adornerRect.Width = size.Value.Width;
                adornerRect.Height = size.Value.Height;
            }

            var layer = System.Windows.Documents.AdornerLayer.GetAdornerLayer(loadingElement);
            // An element with no adorner layer above it gets no indicator.
            layer?.Add(new LoadingAdorner(loadingElement, adornerRect) { LoadingSize = loadingSize, Background = background, Foreground = foreground });
        }

        /// <summary>
        /// Removes itself from the sender's MouseDown and closes the shared loading dialog, so it
        /// runs once per subscription.
        /// </summary>
        static void OnFrameworkElementLoaded(object sender, RoutedEventArgs e)
        {
            var handler = sender as FrameworkElement;
            handler.MouseDown -= OnFrameworkElementLoaded;
            StaticMethods.CloseLoadingDialog();
        }

        public static void HideLoading(this UIElement element, bool disableElement = false)
        {
            // Unlike ShowLoading, this re-enables any FrameworkElement, not only Panels.
            if (disableElement)
            {
                if (element is FrameworkElement == false)
                    throw new Exception("deferElement is not FrameworkElement or not Panel");
                (element as FrameworkElement).IsEnabled = true;
            }

            var layer = System.Windows.Documents.AdornerLayer.GetAdornerLayer(element);
            if (layer == null)
                return;
            var adorners = layer.GetAdorners(element);
            if (adorners == null)
                return;
            // Each call removes one LoadingAdorner, so two ShowLoading calls on an element need
            // two HideLoading calls.
            var adorner = adorners.OfType<LoadingAdorner>()?.FirstOrDefault();
            if (adorner == null)
                return;

            layer.Remove(adorner);
        }

        public static void ChangeClipSaved(this ClipManager manager, bool isSaved)
        {
            UserItem item = UserManager.PrduceUserItem();
            manager.IsSaved = isSaved;

            // For product type 1 the flag is also set on the CS, Cs1150, Cs960 and CsOtherSize
            // managers; other product types change only the top-level flag.
            switch (item.RePlay.productType)
            {
                case 1:
                    manager.CS.IsSaved = isSaved;
                    manager.Cs1150.IsSaved = isSaved;
                    manager.Cs960.IsSaved = isSaved;
                    manager.CsOtherSize.IsSaved = isSaved;
                    break;
                default:
                    break;
            }
        }

        public static bool CheckClipSaved(this ClipManager manager)
        {
            UserItem item = UserManager.PrduceUserItem();
            // Saved means the top-level flag is true and, for product type 1, Cs1150, Cs960 and
            // CsOtherSize are saved too; the CS flag is not read here.
            if (manager.IsSaved == false)
                return false;

            switch (item.RePlay.productType)
            {
                case 1:
                    if (manager.Cs1150.IsSaved == false)
                        return false;
                    if (manager.Cs960.IsSaved == false)
                        return false;
                    if (manager.CsOtherSize.IsSaved == false)
                        return false;
                    break;
                default:
                    break;
            }

            return true;
        }

        public static bool Using(this string fileName)
        {
            //检测文件是否被应用程序占用
            if (!File.Exists(fileName))
                return false;
            FileStream fileStream = null;
            FileInfo fileInfo = new FileInfo(fileName);
            // A missing file counts as not in use. Otherwise the method tries an exclusive read
            // open, and any exception, whether a sharing violation or denied access, is reported
            // as in use.
            try
            {
                fileStream = fileInfo.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch (Exception ex)
            {
                return true;
            }
            finally
            {
                // The probe stream is closed so the check itself does not keep the file open.
                if (fileStream != (FileStream)null)
                    fileStream.Close();
            }
            return false;
        }
        public static bool HEAD(this string url)
        {
            try
            {
                //创建一个新的Web请求并将方法设置为HEAD
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                // GetResponse throws WebException for error status codes, so 4xx and 5xx answers,
                // bad URLs and network failures all return false.
                httpWebRequest.Method = "HEAD";
                //接收响应
                using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    // Any response that arrives counts as true, and the using block disposes it.
                    return httpWebResponse != null;
                }
            }
            catch
            {
                return false;
            }
        }
        public static void DownloadAsync(this string url, string localFile, Action<AsyncCompletedEventArgs> callback, object state)
        {
            try
            {
                var wc = new WebClient();
                AsyncCompletedEventHandler handler = null;
                // On completion the callback receives the args, including Error or Cancelled, and
                // the handler then detaches itself. Exceptions while starting, such as a relative
                // URL rejected by the absolute Uri, are logged and the callback never runs.
                wc.DownloadFileCompleted += handler = new AsyncCompletedEventHandler((sender, e) =>
                    {
                        callback(e);
                        (sender as WebClient).DownloadFileCompleted -= handler;
                    });
                wc.DownloadFileAsync(new Uri(url, UriKind.Absolute), localFile, state);
            }
            catch (Exception ex)
            {
                Diagnostics.Trace.Error(ex);
            }
        }
        /// <summary>
        /// Holds the settings of a ShowLoading call deferred until its target loads; background,
        /// foreground and disableElement are not stored here.
        /// </summary>
        private class ShowLoadingContext
        {
            public FrameworkElement Target { get; set; }
            public double LoadingSize { get; set; }
            public HorizontalAlignment HorizontalAlignment { get; set; }
            public VerticalAlignment VerticalAlignment { get; set; }
            public Thickness? Margin { get; set; }
            public Size? Size { get; set; }
        }
        /// <summary>
        /// Shared by all ShowLoading calls; an entry is added when a target has zero size and
        /// removed when it is replayed on Loaded.
        /// </summary>
        static List<ShowLoadingContext> list = new List<ShowLoadingContext>();
        /// <summary>
        /// Property-data key under which stroke IDs are stored and read; strokes whose IDs were
        /// stored under a different key read as Guid.Empty.
        /// </summary>
        internal static Guid STROKE_ID_GUID_KEY = Guid.Parse("5721F8C9-DD27-4B05-995E-CE2598720745");
    }
}
