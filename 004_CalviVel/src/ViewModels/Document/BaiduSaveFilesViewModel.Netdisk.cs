namespace CalviVel.ViewModels.Document
{
    using System.IO;
    using System.Linq;

    public partial class BaiduSaveFilesViewModel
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
            Directories.Clear();
            LoadRoot();
            Navigate(Directories.First());
        }

        private bool IsSupportExtension(string path)
        {
            return _SupportExtension.Contains(Path.GetExtension(path).ToLowerInvariant());
        }

        /// <summary>
        /// Saves into the folder shown, under FileName's name: the service creates the file, and
        /// GetFiles, finding it, writes the board (or queues the PDF) over it and goes back.
        /// </summary>
        private void Save()
        {
            string name = FileName.Split('\\').Last();
            if (string.IsNullOrEmpty(name))
            {
                return;
            }
            string dir = difDir.Count > 0 ? difDir[difDir.Count - 1] : "/";
            ((BaiduFilesService.FilesService)fs).NewFile = dir.TrimEnd('/') + "/" + name;
            GetFiles(null);
        }
    }
}
