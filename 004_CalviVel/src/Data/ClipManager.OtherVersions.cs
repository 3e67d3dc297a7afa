using System.Collections.Generic;
using System.Linq;
using InkPad.Protocol.WP;

namespace CalviVel.Data
{
    public partial class ClipManager
    {
        private BackgroundLayerManager _BackgroundLayerManager;

        public BackgroundLayerManager BackgroundLayerManager
        {
            get { return _BackgroundLayerManager ?? (_BackgroundLayerManager = new BackgroundLayerManager(ActiveClip)); }
        }

        public TopBackgroundLayerManager TopBackgroundLayerManager { get; } = new TopBackgroundLayerManager();

        public ActiveLayerManager ActiveLayerManager { get; } = new ActiveLayerManager();

        /// <summary>Stops the music of a layer (none plays on a whiteboard page).</summary>
        public void MEdiaStop(string text)
        {
        }

        public void OpenPaperV2(string fileName)
        {
        }

        public void PausePaperV2()
        {
        }

        public void PlayPaperV2()
        {
        }

        public void StopPaperV2()
        {
        }

        public void SendVideoSyncToServer(string fileName)
        {
        }

        /// <summary>
        /// Opens an image as the background layer, at the given size and offset.
        /// </summary>
        public void OpenImageFile(ref BackgroundLayerManager layerManager, string path, double height, double width, double offsetX, double offsetY)
        {
            layerManager.ActiveLayer = new BackgroundLayer { LocalFilePath = path, ChangeHeight = height, ChangeWidth = width, OffsetX = offsetX, OffsetY = offsetY };
            _BackgroundLayerManager = layerManager;
        }

        /// <summary>
        /// Forgets the password of the saved board (none is kept here).
        /// </summary>
        public void ClearPassword()
        {
        }

        /// <summary>
        /// The save times of the saved boards, newest first: the local store (ClipPath) keeps the
        /// boards of one team, this program's.
        /// </summary>
        public ClipGroupTimeResult GetClipGroupTime(string teamId)
        {
            return new ClipGroupTimeResult { clipGroupTimes = VBoard.Services.GlobalItemEventHandle._clipPath.BoardFiles().Select(System.IO.Path.GetFileNameWithoutExtension).ToList() };
        }

        public class ClipGroupTimeResult
        {
            public List<string> clipGroupTimes { get; set; }
        }
    }
}
