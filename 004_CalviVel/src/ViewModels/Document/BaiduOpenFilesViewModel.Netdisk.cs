namespace CalviVel.ViewModels.Document
{
    using System.IO;
    using CalviVel.Views.Document;

    public partial class BaiduOpenFilesViewModel
    {
        /// <summary>The token the sign-in page gave.</summary>
        public string Token { get; private set; }

        /// <summary>Signs in with the token and lists the Netdisk's root.</summary>
        public void InitLogin(string token)
        {
            Token = token;
            BaiduFilesService.Instance.Login(token);
            InitBaiduService(token);
            difDir.Clear();
            Navigate(CreateRoot());
        }

        private bool IsSupportExtension(string path)
        {
            return _SupportExtension.Contains(Path.GetExtension(path).ToLowerInvariant());
        }

        /// <summary>
        /// Downloads the chosen file into the temp folder and opens it, a board in the current tab
        /// and a PDF in the system's viewer, then closes the panel.
        /// </summary>
        protected override void OpenFile(FileModel file)
        {
            var local = Path.Combine(Path.GetTempPath(), file.Display);
            ((BaiduFilesService.FilesService)fs).Download(file.Path, local);
            if (GlobalValues.CurrentTab != null && Path.GetExtension(local) == FileFilters.BOARD_FILTER)
            {
                GlobalValues.CurrentTab.BoardView.OpenFile(local);
            }
            else
            {
                System.Diagnostics.Process.Start(local);
            }
            SaveViewContext.CurrentInstance.Back();
        }
    }
}
