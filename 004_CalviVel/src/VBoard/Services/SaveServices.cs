using System;
using System.Linq;
using CalviVel.Utility;

namespace VBoard.Services
{
    /// <summary>
    /// A saved board's record for the service.
    /// </summary>
    public class SaveRecord
    {
        public string TeamID { get; set; }

        public string TeamGroup { get; set; }

        public string MemberID { get; set; }

        public int Restore { get; set; }

        public string Time { get; set; }

        public string HostToken { get; set; }
    }

    /// <summary>
    /// The board's activation: 0 not activated, 1 trial ended, 2 activated.
    /// </summary>
    public class JudgeActivationStatusCtrl
    {
        /// <summary>
        /// The licence service is not in the repo; its stand-in always refuses.
        /// </summary>
        public int JudgeActivationStatus()
        {
            return 0;
        }

        public int Restore
        {
            get { return 0; }
        }
    }

    public static class GlobalItemEventHandle
    {
        /// <summary>
        /// The team of the signed-in user, or null.
        /// </summary>
        public static string LoginTeamId
        {
            get { return Global.CurrentTeam == null ? null : Global.CurrentTeam.TeamID; }
        }

        public static readonly ClipPath _clipPath = new ClipPath();
    }

    /// <summary>
    /// The local store of saved boards (the saved-board service is not in the repo): each save is a
    /// board file (ClipManager.Save) named by its time (Unix seconds) in Boards beside the program,
    /// and the page pictures are PNGs named by the page's id in Boards\Images.
    /// </summary>
    public class ClipPath
    {
        public string BoardsFolder
        {
            get { return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Boards"); }
        }

        /// <summary>
        /// The file of a save made now.
        /// </summary>
        public string NewBoardFile()
        {
            System.IO.Directory.CreateDirectory(BoardsFolder);
            return System.IO.Path.Combine(BoardsFolder, DateTime.Now.ToUnixTime() + ".vbc");
        }

        /// <summary>
        /// The saved boards' files, newest first.
        /// </summary>
        public System.Collections.Generic.List<string> BoardFiles()
        {
            if (!System.IO.Directory.Exists(BoardsFolder))
                return new System.Collections.Generic.List<string>();
            return System.IO.Directory.GetFiles(BoardsFolder, "*.vbc").OrderByDescending(f => System.IO.File.GetLastWriteTimeUtc(f)).ToList();
        }

        public string Folder
        {
            get { return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Boards", "Images"); }
        }

        public string GetImageFile(Guid clipID)
        {
            return System.IO.Path.Combine(Folder, clipID + ".png");
        }

        /// <summary>
        /// Saves the picture of the board's page clipID (ClipManager.Current), at the pad's size.
        /// </summary>
        public void SaveStaticImage(Guid clipID)
        {
            CalviVel.Data.ClipManager manager = CalviVel.Data.ClipManager.Current;
            CalviVel.Data.Clip clip = manager == null ? null : manager[clipID];
            if (clip == null)
                return;
            System.Windows.Media.Imaging.BitmapSource image = clip.Render(manager.RenderContainer != null && manager.RenderContainer.ActualWidth > 0 ? manager.RenderContainer.ActualWidth : 1280);
            System.Windows.Media.Imaging.PngBitmapEncoder encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
            encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(image));
            System.IO.Directory.CreateDirectory(Folder);
            using (System.IO.FileStream stream = System.IO.File.Create(GetImageFile(clipID)))
                encoder.Save(stream);
        }
    }

    /// <summary>
    /// Measures the lag to the board server; null while no server is connected.
    /// </summary>
    public class ServerLag
    {
        private static ServerLag instance;

        public static ServerLag Instance()
        {
            return instance;
        }
    }

    public static class DateTimeExtensions
    {
        /// <summary>
        /// Seconds since 1970-01-01 UTC.
        /// </summary>
        public static long ToUnixTime(this DateTime time)
        {
            return (long)(time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }
    }
}
