/*
 * Keeps one process-wide cache of clip groups keyed by group ID and follows the active clip of a
 * ClipManager. Initialize hooks the manager's ActiveClipChanged event and the application's Exit
 * event, so it must run before clip changes are handled or exit is recorded. On each clip change,
 * the handler either posts the clip being left to a message queue or, when there was no previous
 * clip, copies changed clips of the current group into its cached copy. On exit, Dispose writes
 * the linked clip group's ID into a file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using VBoard.Properties;
using CalviVel.Utility;

namespace CalviVel.Data
{
    /// <summary>
    /// The constructor is private, so the only instance comes from the Instance property.
    /// </summary>
    internal class DefaultStorage : IDisposable
    {
        private ClipManager _ClipManager;
        private MessageQueue<ClipContext> _Funnel;

        /// <summary>
        /// Cached groups are keyed by ClipGroup.ID; the clip-change handler updates only groups
        /// already present here and never adds one.
        /// </summary>
        internal Dictionary<string, ClipGroupContext> ClipGroups;

        string _TemplateDirectory;
        /// <summary>
        /// Read from AppSettings.InternalTemplateFolder on first access and then kept, so later
        /// changes to that setting are not seen here.
        /// </summary>
        public string TemplateDirectory
        {
            get
            {
                if (_TemplateDirectory == null)
                {
                    _TemplateDirectory = AppSettings.InternalTemplateFolder; ;
                }

                return _TemplateDirectory;
            }
        }

        static DefaultStorage _Instance;
        /// <summary>
        /// Created on the first read of this property and returned on every later read.
        /// </summary>
        public static DefaultStorage Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new DefaultStorage();
                }

                return _Instance;
            }
        }

        private string ActiveClipGroupIDPath;
        private bool disposed;

        private DefaultStorage()
        {
            ClipGroups = new Dictionary<string, ClipGroupContext>();

        }

        /// <summary>
        /// Calling this again replaces the queue and subscribes the handler a second time, so each
        /// clip change would then be handled twice.
        /// </summary>
        public void Initialize(ClipManager manager)
        {
            _ClipManager = manager;

            _Funnel = new MessageQueue<ClipContext>();

            _ClipManager.ActiveClipChanged += OnActiveClipChanged;

            Application.Current.Exit += (s, e) =>
            {
                Dispose();
            };
        }

        /// <summary>
        /// Compares the executing assembly file's last write time with the stored
        /// DefaultFormatModifyTime. When the assembly is newer, it stores the new time and deletes
        /// the cached DefaultGroup.vbc, and if the template folder exists it purifies product key
        /// files there and stops. Otherwise, empty key files are purified first and the folder's
        /// product key files are cleaned.
        /// </summary>
        private void Reset()
        {
            var pp = System.Reflection.Assembly.GetExecutingAssembly().ManifestModule.FullyQualifiedName;
            FileInfo info = new FileInfo(pp);
            if (info.LastWriteTime.CompareTo(AppSettings.Instance.DefaultFormatModifyTime) > 0)
            {
                AppSettings.Instance.DefaultFormatModifyTime = info.LastWriteTime;
                var file = Path.Combine(AppSettings.InternalTempFolder, "DefaultGroup.vbc");
                if (File.Exists(file))
                    File.Delete(file);

                if (Directory.Exists(TemplateDirectory))
                {
                    DirectoryUtil.PurifyProductKeyFiles(AppSettings.InternalTemplateFolder);
                    return;
                }
            }
            else
            {
                DirectoryUtil.PurifyEmptyKeyFiles(TemplateDirectory);
            }

            DirectoryUtil.CleanProductKeyFiles(TemplateDirectory);

            if (Directory.Exists(TemplateDirectory))
            {
                DirectoryUtil.PurifyProductKeyFiles(TemplateDirectory);
                return;
            }
        }

        /// <summary>
        /// Only one branch runs per change: a previous clip is queued together with the manager's
        /// current group, and the new-clip branch runs only when the old value is null.
        /// </summary>
        private void OnActiveClipChanged(object sender, ValueChangedEventArgs<Clip> args)
        {
            if (args.OldValue != null)
            {
                ClipContext context = new ClipContext
                {
                    Clip = args.OldValue,
                    ClipGroup = _ClipManager.ClipGroup
                };
                _Funnel.Send(context);
            }

            else if (args.NewValue != null)
            {
                var group = _ClipManager.ClipGroup;
                var activeClip = _ClipManager.ActiveClip;

                // Groups that are not already cached are left alone.
                if (ClipGroups.ContainsKey(group.ID))
                {
                    var cache = ClipGroups[group.ID].ClipGroup;
                    cache.IsDirty = true;

                    foreach (var clip in group.Clips)
                    {
                        var cacheClip = cache.FindClip(clip.ID);

                        // A clip is copied in when the cache lacks it or when the manager's copy
                        // has dirty captions or a dirty image; clean clips already cached stay
                        // untouched.
                        if (cacheClip == null || cacheClip.Captions.IsDirty == true || cacheClip.Image.IsDirty == true)
                        {
                            cache.ReplaceClip(clip);
                        }
                    }

                    if (activeClip.ID != cache.ActiveClipID)
                    {
                        cache.ActiveClipID = activeClip.ID;
                    }
                }
            }
        }

        /// <summary>
        /// Runs at most once, guarded by the disposed flag. The ID is written only over a file that
        /// already exists, and any exception is swallowed, so a failure here does not surface
        /// during exit.
        /// </summary>
        public void Dispose()
        {
            if (disposed == false)
            {
                disposed = true;

                try
                {
                    if (_ClipManager != null && _ClipManager.LinkedClipGroup != null)
                    {
                        if (File.Exists(ActiveClipGroupIDPath))
                        {
                            File.WriteAllText(ActiveClipGroupIDPath, _ClipManager.LinkedClipGroup.ID);
                        }
                    }
                }
                catch { }
            }
        }

        internal class ClipGroupContext
        {
            public ClipGroup ClipGroup { get; set; }

            public ClipGroupContext(ClipGroup group)
            {
                ClipGroup = group;
            }
        }

        internal class ClipContext
        {
            public Clip Clip { get; set; }
            public ClipGroup ClipGroup { get; set; }
            /// <summary>
            /// Defaults to true in the constructor.
            /// </summary>
            public Boolean ReplaceAll { get; set; }

            public ClipContext()
            {
                ReplaceAll = true;
            }
        }
    }
}
