/*
 * Hosts the ink canvas for an InkViewModel. The constructor sets the model as data context, loads
 * the markup, and then calls BindCommands and AddToolbar. When the view loads, it clears the
 * other-ink group on the model's dispatcher and builds a pipe name from the current process ID. It
 * stores that name on the model and passes it to the client pipe, then copies the native pipe's
 * send ID into the model. A bitmap or a text path dropped on the canvas becomes the canvas
 * background.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using And.Common;

namespace CalviVel.Views.Ink
{
    /// <summary>
    /// InkView.xaml 的交互逻辑
    /// </summary>
    public partial class InkView : System.Windows.Controls.UserControl
    {
        public InkView(ViewModels.Ink.InkViewModel model)
        {
            // The data context is assigned before InitializeComponent, so bindings created by the
            // markup resolve against the model as soon as they exist.
            this.DataContext = model;

            InitializeComponent();
            // These calls follow InitializeComponent because the named controls from the markup
            // exist only from that point on.
            BindCommands(model);
            AddToolbar();
        }
        private void InkView_Loaded(object sender, RoutedEventArgs e)
        {
            //在view加载后给管道客户端命名管道和墨绘的命名管道名字赋值
            //NamedPipeID赋值
            And.Common.Common.InvokeOnDispatcher(ViewModels.Ink.InkViewModel.InkViewCurrentDispatcher, () =>
            {
                // The group is cleared through InkViewModel.InkViewCurrentDispatcher, because a
                // visual's children can only be changed on the thread that owns them.
                inkCanvas.otherInkGroup.Children.Clear();
            });
            
            string processId = And.Common.Common.GetCurrentProcessId();

            // For example, process ID 4120 gives the name "VPInkIPCChannel_4120".
            processId = string.Format("VPInkIPCChannel_{0}", processId);

            ViewModels.Ink.InkViewModel model = this.DataContext as ViewModels.Ink.InkViewModel;

            model.ProcessId = processId;

            // Errors here go to Execute with BackgroundExceptionAction.Exit, unlike the native ID
            // lookup below, which uses Continue.
            And.Common.Common.Execute(() =>
            {
                CalviVel.ViewModels.Ink.InkViewModel.ClientNamedPipe.SetSend(processId);

            }, BackgroundExceptionAction.Exit);
            //NativePipeID赋值
            And.Common.Common.Execute(() =>
            {
                var model1 = this.DataContext as ViewModels.Ink.InkViewModel;

                string NaviteProcessId = CalviVel.ViewModels.Ink.InkViewModel.ClientNamedPipe_Native.GetSendID();

                model1.NativeProcessId = NaviteProcessId;

            }, BackgroundExceptionAction.Continue);    

        }

        private void inkCanvas_PreviewDrop(object sender, DragEventArgs e)
        {
            try
            {
                // Bitmap data is checked before text, so a drag that offers both formats is
                // treated as a picture.
                if (e.Data.GetDataPresent(DataFormats.Bitmap))
                {
                    BitmapSource bitmapsrc = (BitmapSource)e.Data.GetData(DataFormats.Bitmap);
                    BitmapEncoder bitmapEncoder = new JpegBitmapEncoder();
                    bitmapEncoder.Frames.Add(BitmapFrame.Create(bitmapsrc));

                    using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
                    {
                        // Every bitmap drop writes to the same file under the app path, and
                        // FileMode.Create replaces whatever the previous drop left there.
                        string strPath = And.Common.Common.GetAppPath() + "/dragPhoto.png";

                        inkCanvas.imageProjection.Add(strPath);

                        var outStream = System.IO.File.Open(strPath, System.IO.FileMode.Create);
                        bitmapEncoder.Save(outStream);
                        outStream.Dispose();
                        outStream.Close();

                        // The background is set only after the encoded file has been written and
                        // its stream released.
                        inkCanvas.SetInkBackGroundPath(strPath);
           
                    }
                }
                else if (e.Data.GetDataPresent(DataFormats.Text))
                {
                    // The text is used as an absolute path or URI; a relative string makes new Uri
                    // throw, and the catch below logs it.
                    string strPath = e.Data.GetData(DataFormats.Text).ToString();

                    inkCanvas.imageProjection.Add(strPath);

                    BitmapImage bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    bitmap.UriSource = new System.Uri(strPath);
                    bitmap.EndInit();

                    var dirctionary = And.Common.Common.GetDirectoryByFilePath(bitmap.UriSource.LocalPath);

                    inkCanvas.SetInkBackGroundPath(strPath);    

                    var PPTDir = And.Common.Common.PathCombin(And.Common.Common.GetAppPath(), "PPT");

                    // This is a substring test on the folder path, so an image at any depth under
                    // the app's PPT folder sets the PPT flag.
                    if(dirctionary.Contains(PPTDir)==true)
                    {
                        inkCanvas.SetInkPptImageFlag(true);

                    }           

                }
                // This runs after either branch, and also when neither format is present, but it
                // is skipped if anything above throws.
                this.inkCanvas.Drawing = false;

            }
            catch (System.Exception ex)
            {
                // A failed drop is logged and not rethrown, and Drawing keeps its previous value.
                And.Common.Common.Log("InkCanvas.cs_drop:" + ex.ToString(), System.Diagnostics.EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// A picture, or the path or URI of one, may be dropped on the pad (inkCanvas_PreviewDrop
        /// shows it behind the ink); anything else may not.
        /// </summary>
        private void inkCanvas_PreviewDragEnter(object sender, DragEventArgs e)
        {
            e.Effects = e.Data.GetDataPresent(DataFormats.Bitmap) || e.Data.GetDataPresent(DataFormats.Text) ? DragDropEffects.Copy : DragDropEffects.None;
            e.Handled = true;
        }
    }
}
