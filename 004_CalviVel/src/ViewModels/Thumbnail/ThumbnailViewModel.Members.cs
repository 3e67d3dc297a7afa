using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Practices.Prism.Commands;
using CalviVel.Data;

namespace CalviVel.ViewModels.Thumbnail
{
    public partial class ThumbnailViewModel
    {
        /// <summary>
        /// The thumbnails of the board (the tile view takes them when it opens).
        /// </summary>
        public static IEnumerable<ThumbnailDataModel> _ThumbnailItems = new List<ThumbnailDataModel>();

        private bool _IsTileMode;

        /// <summary>
        /// Whether the thumbnails show as tiles (large pictures of the pages near the active one).
        /// </summary>
        public bool IsTileMode
        {
            get { return _IsTileMode; }
            set
            {
                if (_IsTileMode != value)
                {
                    _IsTileMode = value;
                    if (Thumbnails != null)
                        foreach (var item in Thumbnails)
                            item.IsTileMode = value;
                    OnPropertyChanged(() => IsTileMode);
                }
            }
        }

        /// <summary>
        /// Brings the thumbnails in line with the board: one per page, in the board's order, each
        /// showing its page number, the active page's checked. The thumbnail of activeClipId (the
        /// page just gone to) draws its picture again.
        /// </summary>
        private void UpdateClipNoIndex(Guid? activeClipId = null)
        {
            Clip[] clips = ClipManager.ToArray();
            foreach (var item in Thumbnails.Where(t => !clips.Contains(t.Clip)).ToList())
            {
                Thumbnails.Remove(item);
                item.Dispose();
            }
            for (int i = 0; i < clips.Length; i++)
            {
                var item = Thumbnails.FirstOrDefault(t => t.Clip == clips[i]);
                if (item == null)
                    Thumbnails.Insert(i, CreateThumbnail(clips[i]));
                else if (Thumbnails.IndexOf(item) != i)
                    Thumbnails.Move(Thumbnails.IndexOf(item), i);
            }
            foreach (var item in Thumbnails)
            {
                item.ResetIndex();
                item.ResetIsChecked();
                if (activeClipId.HasValue && item.Clip.ID == activeClipId.Value)
                    item.RefreshImage();
            }
        }

        /// <summary>
        /// A thumbnail of the page: a click goes to the page; in select mode it is checked or not.
        /// </summary>
        private ThumbnailDataModel CreateThumbnail(Clip clip)
        {
            var item = new ThumbnailDataModel(clip);
            item.IsTileMode = IsTileMode;
            item.Command = new DelegateCommand(() => ClipManager.NavigateTo(clip));
            item.SelectCommand = new DelegateCommand(() => item.IsSelectChecked = !item.IsSelectChecked);
            return item;
        }

        /// <summary>
        /// Every thumbnail shows again whether its page is the active one.
        /// </summary>
        private void ResetAllIsChecked()
        {
            foreach (var item in Thumbnails)
                item.ResetIsChecked();
        }

        /// <summary>
        /// The tiles within ten pages of the active one load their pictures; the others let theirs go.
        /// </summary>
        private void IncreaseTileArea()
        {
            if (ClipManager.ActiveClip != null)
                RefreshThumbnail(ClipManager.ActiveClip.ID.ToString());
        }
    }
}
