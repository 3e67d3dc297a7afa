// Members that other versions' view model and commands call on the clip manager and that have no
// place in this program's whiteboard: the lesson layers and their media (InkViewModel's lock
// handling walks a page's layers, and a whiteboard page has none), and the saved-board service of
// the save/open commands. Stand-ins: the layer managers hold empty layers, media calls change
// nothing, and the saved-board service is the local store of VBoard.Services.ClipPath.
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
