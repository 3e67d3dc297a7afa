using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Threading;
using CalviVel.Data;

namespace CalviVel.Views.Video
{
	/// <summary>
	/// VideoCellView.xaml 的交互逻辑
	/// </summary>
	public partial class VideoCellView : UserControl
	{
		/// <summary>
		/// WPF wrapper that forwards every member to the hosted WinForms VideoPlayer.
		/// </summary>
		public VideoCellView()
		{
			this.InitializeComponent();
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

		/// <summary>
		/// Write-only: the value lives in the player's view model.
		/// </summary>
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

		/// <summary>
		/// This is the VideoPlayer control's own window handle, not the inner video panel's from
		/// GetVideoPlayerHandle.
		/// </summary>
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

		/// <summary>
		/// Internal so only this assembly can change the status text.
		/// </summary>
		internal void SetPlayerState(VideoPlayer.PlayerState state)
		{
			this.Player.SetVideoState(state);
		}
	}
}
