/*
 * Code-behind that builds the XAML and binds it to the FileAccessToolViewModel passed in.
 */
using System.Windows;
using System.Windows.Controls;
using VBoard.Events;
using System.Runtime.CompilerServices;
using CalviVel.Controls;
using CalviVel.ViewModels.Document;

namespace CalviVel.Views.Document
{
    /// <summary>
    /// Interaction logic for FileAccessToolView.xaml
    /// </summary>
    public partial class FileAccessToolView : UserControl
    {
        public FileAccessToolView(CalviVel.ViewModels.Document.FileAccessToolViewModel model)
        {
            this.InitializeComponent();
            // All XAML bindings resolve against the injected model.
            this.DataContext = model;
        }
    }
}
