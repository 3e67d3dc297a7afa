/*
 * Fetches thumbnail images for a list of clips, with at most three downloads running at once.
 * Callers Add clip and file id pairs and then call Start. Download takes the next NotStart entry
 * and asks the service for its address. If the clip already has a thumbnail, the entry is reported
 * at once; otherwise a RemoteImageElement is started, and its completion reports the page, frees a
 * slot and calls Download again. PageLoaded fires for each finished entry through Callback, and
 * Completed fires when every entry is Downloaded. The running count is shared between Download and
 * those completion handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Ink;
using CalviVel.Properties;
using CalviVel.Utility;
using CalviVel.ViewModel;
using VPCommonTool;

namespace CalviVel.Data
{
    public class ThumbLoader
    {
        /// <summary>
        /// Event data for PageLoaded; by the time it is raised, FileId holds the address returned
        /// by the service rather than the id given to Add.
        /// </summary>
        public class ThumbLoaderArgs : EventArgs   
        {
            public Clip Clip { get; set; }
            public string FileId { get; set; }
        }

        public class ThumbLoaderContext
        {
            public enum State
            {
                NotStart,
                Downloading,
                Downloaded
            }

            public Clip Clip { get; set; }
            public string FileId { get; set; }
            public State FileState { get; set; }
            public int RetryCount { get; set; }
        }

        /// <summary>
        /// 获取文件地址调用结果
        /// </summary>
        public class GetFileUrlResult
        {
            public string state { get; set; }
            public string url { get; set; }
        }

        string _FileID;
        List<ThumbLoaderContext> _List = new List<ThumbLoaderContext>();

        public EventHandler<ThumbLoaderArgs> PageLoaded;
        public EventHandler Completed;

        string FileID
        {
            get { return _FileID; }
            set { _FileID = value; }
        }

        List<ThumbLoaderContext> List
        {
            get { return _List; }
            set { _List = value; }
        }

        public ThumbLoader(string fileId)
        {
            this._FileID = fileId;
        }

        /// <summary>
        /// The second argument is stored as FileId and later replaced by the address from
        /// TryGetUrl; new entries start NotStart, the enum's default value.
        /// </summary>
        public void Add(Clip clip, string url)
        {
            var item = new ThumbLoaderContext()
            {
                Clip = clip,
                FileId = url,
                RetryCount = 0
            };
            this.List.Add(item);
        }

        /// <summary>
        /// Number of image downloads in flight; Download raises it for each RemoteImageElement it
        /// starts, and that element's Compeleted handler lowers it.
        /// </summary>
        private int downloadSyncCurrentCount = 0;

        private int downloadSyncLimitCount = 3;
        /// <summary>
        /// 开始
        /// </summary>
        public void Start()
        {
            lock (this.List)
            {
                // With an empty list, Completed fires straight away, so calling Start with no
                // prior Add reports completion with nothing loaded.
                if (this.List.Count > 0)
                {
                    // Download starts pages until the running count reaches the limit of three.
                    if (downloadSyncCurrentCount < downloadSyncLimitCount)
                    {
                        Download();
                    }
                }
                else
                {
                    if (this.Completed != null)
                         this.Completed(this, null);
                }

            }
        }

        /// <summary>
        /// Succeeds only when the result's state equals "RestAPIs_00". Any other state, or any
        /// exception, leaves url empty and returns false; the exception is only logged.
        /// </summary>
        bool TryGetUrl(string fileId, out string url)
        {
            Debug.WriteLineAndTime("try Get FileId " + fileId);
            url = "";
            try
            {
                var service = Global.GetServiceInstance();
                service.RestApiTicket = Global.RestApiTicket;
                var result = service.GetFileUrl(Global.PPTID, Global.MappingID, fileId);
                if (result["state"].ToString() == "RestAPIs_00")
                {
                    url = result["url"].ToString();
                    Debug.WriteLineAndTime("get FileId " + url + " ok ");
                    return true;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLineAndTime("get FileId " + fileId + " exp " + ex.Message);
            }
            return false;
        }

        void Download()
        {
            lock (this.List)
            {
                // The count is raised for each image download started, so with a limit of 3 at
                // most three run at once.
                while (downloadSyncCurrentCount < downloadSyncLimitCount)
                {
                    // Entries are taken in the order they were added.
                    var first = this.List.FirstOrDefault(p => p.FileState == ThumbLoaderContext.State.NotStart);

                    // With no NotStart entry left, Completed fires only if every entry is
                    // Downloaded; otherwise some are still running, and their completion handlers
                    // decide when to finish.
                    if (first == null)
                    {
                        var finishedCount = this.List.Where(p => p.FileState == ThumbLoaderContext.State.Downloaded).Count();
                        if (finishedCount >= this.List.Count)
                        {
                            if (this.Completed != null)
                                this.Completed(this, null);
                        }
                        break;
                    }
                    first.FileState = ThumbLoaderContext.State.Downloading;
                    string url;
                    // When no address is returned the entry is marked finished and is never retried
                    // here, so RetryCount is not used.
                    if (TryGetUrl(first.FileId, out url))
                    {
                        // From here on, FileId holds the address, not the original id.
                        first.FileId = url;
                        // A clip that already has thumbnail text is reported without a download
                        // and does not use a slot, so the loop moves on to the next entry.
                        if (!string.IsNullOrEmpty(first.Clip.ClipThumbnail))
                        {
                            this.Callback(new AsyncCompletedEventArgs(null, false, new ThumbLoaderArgs() { Clip = first.Clip, FileId = first.FileId }));
                            first.FileState = ThumbLoaderContext.State.Downloaded;
                            continue;
                        }
                        // The slot is taken before the element is created, and the matching
                        // decrement is in the Compeleted handler.
                        downloadSyncCurrentCount++;
                        // The type argument is the text after the last '.' in the address, e.g.
                        // "x/a.png" gives "png". With no '.', LastIndexOf returns -1, so the whole
                        // address is passed.
                        var element = new RemoteImageElement(first.FileId, true, first.FileId.Substring(first.FileId.LastIndexOf('.') + 1),
                            Global.MappingID, Global.PPTID, Global.RestApiTicket, Global.GetHttpClient());

                        EventHandler handler = delegate
                        {
                            this.Callback(new AsyncCompletedEventArgs(null, false, new ThumbLoaderArgs() { Clip = first.Clip, FileId = element.FileId }));
                            first.FileState = ThumbLoaderContext.State.Downloaded;
                            var downloadningCount = this.List.Where(p => p.FileState == ThumbLoaderContext.State.Downloading).Count();
                            if (downloadningCount == 0)
                            {
                                var downloadedCount = this.List.Where(p => p.FileState == ThumbLoaderContext.State.Downloaded).Count();
                                if (downloadedCount >= this.List.Count)
                                {
                                    if (this.Completed != null)
                                        this.Completed(this, null);
                                }
                            }
                        };
                        // On completion the page is reported, marked Downloaded and its slot
                        // freed. If nothing is still Downloading and every entry is Downloaded,
                        // Completed fires; otherwise Download runs again to fill the free slot
                        // with the next NotStart entry.
                        element.Compeleted += delegate
                        {

                            this.Callback(new AsyncCompletedEventArgs(null, false, new ThumbLoaderArgs() { Clip = first.Clip, FileId = element.FileId }));
                            first.FileState = ThumbLoaderContext.State.Downloaded;
                            Debug.WriteLineAndTime("退出计数 " + downloadSyncCurrentCount);
                            downloadSyncCurrentCount--;

                            var downloadningCount = this.List.Where(p => p.FileState == ThumbLoaderContext.State.Downloading).Count();
                            if (downloadningCount <= 0)
                            {
                                var downloadedCount = this.List.Where(p => p.FileState == ThumbLoaderContext.State.Downloaded).Count();
                                if (downloadedCount >= this.List.Count)
                                {
                                    if (this.Completed != null)
                                        this.Completed(this, null);
                                    return;
                                }
                                else
                                {
                                    Download();
                                }
                            }
                            else
                            {
                                Download();
                            }
                        };
                    }
                    else
                    {
                        // An entry whose address could not be fetched is marked Downloaded, so it
                        // counts as finished for Completed, but PageLoaded is never raised for it.
                        first.FileState = ThumbLoaderContext.State.Downloaded;
                    }
                }
            }
        }

        void Element_Compeleted(object sender, EventArgs e)
        { }

        /// <summary>
        /// PageLoaded receives the ThumbLoaderArgs carried as the UserState; the error and
        /// cancelled parts of e are not read.
        /// </summary>
        void Callback(AsyncCompletedEventArgs e)
        {
            if (this.PageLoaded != null)
            {
                var args = e.UserState as ThumbLoaderArgs;
                this.PageLoaded(this, args);
            }
        }

    }
}
