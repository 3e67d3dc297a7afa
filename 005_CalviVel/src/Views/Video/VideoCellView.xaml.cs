/*
 * A WPF tile that plays one meeting stream into a hosted WinForms VideoPlayer. Each new
 * VideoCellViewModel DataContext resolves the session and its name. If the stream or the window id
 * changed, the old stream is stopped and the new one started through the live wrapper. The fields
 * playing and playingWndId record what is running, so a rebinding to the same pair is skipped. The
 * SDK's play-state events are moved to the UI thread and affect the tile only when they name the
 * stream now playing. The remaining members forward straight to the player.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Linq;
using System.Windows.Threading;
using CalviVel.Data;
using CalviVel.Utility;
using CalviVel.ViewModels.Video;
using Mirivan.LiveRoom;
using Unity;
using VBoard.LiveService;

namespace CalviVel.Views.Video
{
	/// <summary>
	/// VideoCellView.xaml 的交互逻辑
	/// </summary>
	public partial class VideoCellView : UserControl
	{
		public VideoCellView()
		{
			this.InitializeComponent();
			this.DataContextChanged += this.OnCellChanged;
			// The handler is added on every Loaded and removed on every Unloaded, so a tile that
			// is loaded again holds one subscription.
			this.Loaded += (s, e) => MirivanAVApi.Instance.PlayStateUpdated += this.OnPlayState;
			this.Unloaded += (s, e) =>
			{
				MirivanAVApi.Instance.PlayStateUpdated -= this.OnPlayState;
				this.StopPlaying();
			};
		}

		/// <summary>
		/// Stream id now playing, or null when nothing plays; StopPlaying uses null to skip the
		/// stop call.
		/// </summary>
		private string playing;
		/// <summary>
		/// Window id handed to mirivanPlayStream; it has meaning only while playing is non-null.
		/// </summary>
		private int playingWndId;

		private static MirivanLiveWrapper Live
		{
			// Resolved from the container on every access, not cached.
			get { return Global.UnityContainer.Resolve<ILiveService>().MirivanLiveWrapper; }
		}

		/// <summary>
		/// The tile shows the cell (VideoCellViewModel) it is given as DataContext: the session's
		/// name, and its stream played into the player ("加载中..." until it plays, "无摄像头" when it
		/// cannot; "相机关闭" for this board's own tile while its camera is off). A free cell
		/// leaves the tile grey. Rebinding passes through null, which changes nothing.
		/// </summary>
		private void OnCellChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var cell = e.NewValue as VideoCellViewModel;
			if (cell == null)
			{
				return;
			}
			// When the cell carries no session, the current snapshot is searched for one whose
			// SessionId equals the cell's StreamID.
			var session = cell.Session ?? MeetingSessionManager.Current.SessionsSnap.FirstOrDefault(p => p.SessionId == cell.StreamID);
			this.AssignedSession = session;
			this.DisplayName = session == null ? "" : session.DisplayName;
			// Same stream in the same window: the session and name above are refreshed, but
			// playback keeps running untouched.
			if (cell.StreamID == this.playing && cell.VideoWndId == this.playingWndId)
			{
				return;
			}
			this.StopPlaying();
			if (cell.StreamID == null)
			{
				this.SetPlayerState(VideoPlayer.PlayerState.None);
				return;
			}
			bool self = session != null && session.UserID == Global.OwnID;
			this.SetPlayerState(self && !Global.EnableCamera ? VideoPlayer.PlayerState.CameraOff : VideoPlayer.PlayerState.Loading);
			// The panel's window handle goes to the SDK as a uint. On success the stream and
			// window pair is recorded; otherwise the tile shows NoSignal.
			if (Live.mirivanPlayStream(cell.VideoWndId, (uint)this.Player.GetVideoPlayerHandle().ToInt32(), cell.StreamID))
			{
				this.playing = cell.StreamID;
				this.playingWndId = cell.VideoWndId;
			}
			else
			{
				this.SetPlayerState(VideoPlayer.PlayerState.NoSignal);
			}
		}

		private void StopPlaying()
		{
			if (this.playing != null)
			{
				// Stops by window id rather than by stream id.
				Live.mirivanStopPlayStream(this.playingWndId);
				this.playing = null;
			}
		}

		/// <summary>The SDK reports, on its thread, whether a stream plays.</summary>
		private void OnPlayState(int stateCode, string streamID)
		{
			// The check against playing runs on the UI thread, where playing is written. Code 0
			// clears the overlay and any other code shows NoSignal.
			this.Dispatcher.BeginInvoke(new Action(() =>
			{
				if (streamID == this.playing)
				{
					this.SetPlayerState(stateCode == 0 ? VideoPlayer.PlayerState.None : VideoPlayer.PlayerState.NoSignal);
				}
			}));
		}

		public Action DoubleClick
		{
			get { return this.Player.DoubleClick; }
			set { this.Player.DoubleClick = value; }
		}

		public Action<object> AutoClick
		{
			get { return this.Player.AutoClick; }
			set { this.Player.AutoClick = value; }
		}

		public bool IsAudioOn
		{
			get { return this.Player.IsAudioOn; }
			set { this.Player.IsAudioOn = value; }
		}

		public bool ShowAuto
		{
			get { return this.Player.ShowAuto; }
			set { this.Player.ShowAuto = value; }
		}

		public bool ShowPlayer
		{
			get { return this.Player.ShowPlayer; }
			set { this.Player.ShowPlayer = value; }
		}

		public string DisplayName
		{
			set { this.Player.DisplayName = value; }
		}

		public float Volumn
		{
			set { this.Player.Volumn = value; }
		}

		public bool ShowBorder
		{
			set { this.Player.ShowBorder = value; }
		}

		public IntPtr Handle
		{
			get { return this.Player.Handle; }
		}

		public bool ShowDisplayName
		{
			set { this.Player.ShowDisplayName = value; }
		}

		public MeetingSession AssignedSession
		{
			get { return this.Player.AssignedSession; }
			set { this.Player.AssignedSession = value; }
		}


		public void Invalidate()
		{
			this.Player.Invalidate();
		}

		internal void SetPlayerState(VideoPlayer.PlayerState state)
		{
			this.Player.SetVideoState(state);
		}
	}
}
