/*
 * A WinForms control that a WPF tile hosts. A grey panel takes video through its window handle,
 * and a borderless button placed on it shows status text. An ElementHost shows the WPF name strip,
 * which is bound to a PlayerDisplayNameViewModel that the setters here write to. Layout is
 * recomputed on load, on resize and after each SetVideoState. While the button is visible it is
 * centred on the panel; otherwise the name strip sits at bottom centre. Double-clicks on the panel
 * and clicks on the button go to callbacks the owner assigns.
 */
using System;
using System.Windows.Forms;
using VBoard.Util;
using System.Windows;
using System.Windows.Controls;
using VBoard.Events;
using System.ComponentModel;
using CalviVel.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace CalviVel.Views.Video
{
	public class VideoPlayer : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// The values are explicit but not flags; SetVideoState handles one value at a time, and
		/// any other value only triggers a relayout.
		/// </summary>
		public enum PlayerState
		{
			CameraOff = 1,
			NoSignal = 2,
			Loading = 4,
			None = 5,
		};

		#region 字段成员
		private int _BasicHeight; // 基础高度
		private PlayerDisplayNameViewModel viewModel;
		private PlayerDisplayNameView view;
		private bool _ShowBorder;
		private Action _DoubleClick;
		private Action<object> _AutoClick;
		private MeetingSession _AssignedSession;
		#endregion

		public VideoPlayer()
		{
			this.InitializeComponent();

			#region DisplayName区域
			//创建播放器区域加载的视图
			this.viewModel = new PlayerDisplayNameViewModel();
			// Created here, but put into elementHost only in OnLoaded.
			this.view = new PlayerDisplayNameView();
			this.view.DataContext = this.viewModel;

			//绘制区域描边
			this.player.Paint += new PaintEventHandler(Player_Paint);
			#endregion 

			this.Load += new EventHandler(OnLoaded);
			this.SizeChanged += new EventHandler(OnSizeChanged);
		}
		private void Player_Paint(object sender, PaintEventArgs e)
		{
			// Draws a blue solid border on the panel's client area. The ShowBorder setter does not
			// invalidate, so the owner calls Invalidate to repaint.
			if (this.ShowBorder)
			{
				ControlPaint.DrawBorder(e.Graphics, this.player.ClientRectangle, System.Drawing.Color.Blue, ButtonBorderStyle.Solid);
			}
		}

		/// <summary>
		/// 是否显示边框
		/// </summary>
		public bool ShowBorder
		{
			get
			{
				return this._ShowBorder;
			}
			set
			{
				_ShowBorder = value;
				if (value == true)
				{
					// The size scales with Tools.GetDpiFactor(): a factor of 1.5 gives 22.5
					// points.
					this.btnAuto.Font = new System.Drawing.Font("黑体", Tools.GetDpiFactor() * 15, System.Drawing.FontStyle.Bold);
					this.btnAuto.ForeColor = System.Drawing.Color.Blue;
				}
				else
				{
					this.btnAuto.Font = new System.Drawing.Font("微软雅黑", Tools.GetDpiFactor() * 15, System.Drawing.FontStyle.Bold);
					this.btnAuto.ForeColor = System.Drawing.Color.White;
				}
			}
		}

		/// <summary>
		/// 默认音量
		/// </summary>
		public float Volumn
		{
			set
			{
				this.viewModel.Volumn = value;
			}
		}

		/// <summary>
		/// 音频状态
		/// </summary>
		public bool IsAudioOn
		{
			get
			{
				return this.viewModel.IsAudioOn;
			}
			set
			{
				this.viewModel.IsAudioOn = value;
			}
		}

		/// <summary>
		/// 是否显示自动视图
		/// </summary>
		public bool ShowAuto
		{
			get
			{
				return (this.btnAuto.Visible);
			}
			set
			{
				// Acts only on a real change, so the relayout runs only when visibility flips.
				if (value != this.btnAuto.Visible)
				{
					this.btnAuto.Visible = value;
					if (this.btnAuto.Visible)
					{
						SetAutoViewBorder();
					}
					else
					{
						SetDisplayNameBorder();
					}
				}
			}
		}

		/// <summary>
		/// 是否显示播放区
		/// </summary>
		public bool ShowPlayer
		{
			get
			{
				return (this.player.Visible);
			}
			set
			{
				if (value == true)
				{
					this.player.Visible = value;
				}
				else
				{
					this.player.Visible = value;
				}
			}
		}

		/// <summary>
		/// 是否显示用户昵称
		/// </summary>
		public bool ShowDisplayName
		{
			set
			{
				if (value == true)
				{
					this.viewModel.Visibility = Visibility.Visible;
				}
				else
				{
					// Hidden keeps the strip's layout slot; it does not collapse it.
					this.viewModel.Visibility = Visibility.Hidden;
				}
			}
		}

		/// <summary>
		/// 昵称显示
		/// </summary>
		public string DisplayName
		{
			set
			{
				this.viewModel.DisplayName = value;
			}
		}

		/// <summary>
		/// 双击
		/// </summary>
		public Action DoubleClick
		{
			get { return _DoubleClick; }
			set { _DoubleClick = value; }
		}

		/// <summary>
		/// 自动
		/// </summary>
		public Action<object> AutoClick
		{
			get { return _AutoClick; }
			set { _AutoClick = value; }
		}

		public MeetingSession AssignedSession
		{
			get { return _AssignedSession; }
			set { _AssignedSession = value; }
		}

		/// <summary>
		/// VideoCellView passes this handle to the SDK, which renders video into the panel.
		/// </summary>
		public IntPtr GetVideoPlayerHandle()
		{
			return this.player.Handle;
		}

		public void SetVideoState(PlayerState state)
		{
			// 设置状态提示信息
			switch (state)
			{
				case PlayerState.CameraOff:
					this.btnAuto.Text = "相机关闭";
					// Visibility is set directly, bypassing ShowAuto; the layout is refreshed
					// after the switch.
					this.btnAuto.Visible = true;
					break;
				case PlayerState.NoSignal:
					this.btnAuto.Text = "无摄像头";
					this.btnAuto.Visible = true;
					break;
				case PlayerState.Loading:
					this.btnAuto.Text = "加载中...";
					this.btnAuto.Visible = true;
					break;
				case PlayerState.None:
					this.btnAuto.Text = "";
					this.btnAuto.Visible = false;
					break;
				default:
					break;
			}
			// Relayout so the button is centred for its new text, or the name strip moves back
			// once the button hides.
			OnSizeChanged(null, null);
		}

		#region 控件事件定义
		/// <summary>
		/// 窗体重新设置大小
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnSizeChanged(object sender, EventArgs e)
		{
			if (this.btnAuto.Visible)
			{
				SetAutoViewBorder();
			}
			else
			{
				SetDisplayNameBorder();
			}
		}

		/// <summary>
		/// 设置名称显示位置
		/// </summary>
		private void SetDisplayNameBorder()
		{
			TextBlock tb = this.view.DisplayNameText;
			double nameLabelWidth = GetTextDisplayWidth(tb);
			double textHeight = Tools.GetTextDisplayHeight(tb);

			this.player.Height = this.Height;
			this.player.Width = this.Width;
			// Example: with a 320x240 control, a 60-wide name and 20-high text, x=(320-60)/2-1=129
			// and y=240-20-2=218. If the text does not fit, the strip keeps its old place.
			int x = (int)((this.Width - nameLabelWidth) / 2 - 1);
			int y = (int)(this.Height - textHeight - 2);
			if (x < 0 || y < 0)
			{
				return;
			}
			this.view.Width = nameLabelWidth + 2;
			this.view.Height = textHeight + 2;
			System.Drawing.Point point = new System.Drawing.Point(x, y);
			this.player.Location = new System.Drawing.Point(0, 0);
			this.elementHost.Location = point;
		}

		/// <summary>
		/// 设置auto位置
		/// </summary>
		private void SetAutoViewBorder()
		{
			TextBlock tb = this.view.DisplayNameText;
			// The button's text is measured in the name strip's typeface and size, not in the
			// button's own font.
			double nameLabelWidth = GetTextDisplayWidth(this.btnAuto.Text, tb.FontFamily, tb.FontStyle, tb.FontWeight, tb.FontStretch, tb.FontSize);
			double textHeight = this.btnAuto.Height;

			this.player.Height = this.Height;
			this.player.Width = this.Width;
			this.player.Location = new System.Drawing.Point(0, 0);
			int x = (int)((this.Width - nameLabelWidth) / 2 - 1);
			// Example: with a 320x240 control, text 80 wide and a button 30 high,
			// x=(320-80)/2-1=119 and y=(240-30)/2=105. A negative result leaves the button where
			// it was.
			int y = (int)((this.Height - textHeight) / 2);
			if (x < 0 || y < 0)
			{
				return;
			}
			this.btnAuto.Height = (int)textHeight;
			this.btnAuto.Width = (int)(nameLabelWidth + 2);
			this.btnAuto.Location = new System.Drawing.Point(x, y);
		}

		/// <summary>
		/// 窗口加载
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnLoaded(object sender, EventArgs e)
		{
			// The WPF strip joins the host on load, and the layout pass that follows uses the
			// loaded size.
			if (this.view != null)
			{
				this.elementHost.Child = this.view;
			}
			OnSizeChanged(null, null);
		}

		/// <summary>
		/// 计算文本显示宽度
		/// </summary>
		/// <param name="tb"></param>
		/// <returns></returns>
		private double GetTextDisplayWidth(TextBlock tb)
		{
			// A null TextBlock measures as width 0.
			if (tb != null)
			{
				return GetTextDisplayWidth(tb.Text, tb.FontFamily, tb.FontStyle, tb.FontWeight, tb.FontStretch, tb.FontSize);
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// 计算文本显示宽度
		/// </summary>
		/// <param name="str"></param>
		/// <param name="fontFamily"></param>
		/// <param name="fontStyle"></param>
		/// <param name="fontWeight"></param>
		/// <param name="fontStretch"></param>
		/// <param name="FontSize"></param>
		/// <returns></returns>
		private double GetTextDisplayWidth(string str, FontFamily fontFamily, FontStyle fontStyle, FontWeight fontWeight, FontStretch fontStretch, double FontSize)
		{
			return Tools.GetTextDisplayWidth(str, new Typeface(fontFamily, fontStyle, fontWeight, fontStretch), FontSize);
		}

		private void player_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Only left-button double-clicks reach the callback, and a null callback is ignored.
			if (e.Button == MouseButtons.Left)
			{
				if (this._DoubleClick != null)
				{
					this._DoubleClick();
				}
			}
		}

		private void btnAuto_Click(object sender, EventArgs e)
		{
			if (this._AutoClick != null)
			{
				// The callback always receives null as its argument.
				this._AutoClick(null);
			}
		}

		#endregion

		#region 释放资源
		protected override void Dispose(bool disposing)
		{
			// Disposes the components container; base.Dispose then releases the child controls.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region 代码生成的组件设计器
		private IContainer components;
		private System.Windows.Forms.Integration.ElementHost elementHost;
		private System.Windows.Forms.Panel player;
		private System.Windows.Forms.Button btnAuto;

		/// <summary>
		/// The button is a child of the panel, so it sits over the video. elementHost is added
		/// after the panel and brought to front, so the name strip draws above both. Layout stays
		/// suspended while the children are built.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			this.elementHost = new System.Windows.Forms.Integration.ElementHost();
			this.player = new System.Windows.Forms.Panel();
			this.btnAuto = new System.Windows.Forms.Button();
			this.SuspendLayout();

			#region elementHost

			this.elementHost.BackColor = System.Drawing.Color.White;
			this.elementHost.Location = new System.Drawing.Point(0, 0);
			this.elementHost.Name = "elementHost";
			this.elementHost.BringToFront();

			#endregion 

			#region player
			this.player.BackColor = System.Drawing.Color.FromArgb(107, 107, 107);
			this.player.Name = "player";
			#endregion

			#region btnAuto
			this.btnAuto.BackColor = System.Drawing.Color.Transparent;
			this.btnAuto.Text = "";
			this.btnAuto.Font = new System.Drawing.Font("微软雅黑", Tools.GetDpiFactor() * 15);
			this.btnAuto.ForeColor = System.Drawing.Color.White;
			this.btnAuto.AutoSize = this.elementHost.AutoSize;
			this.btnAuto.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnAuto.Visible = false;
			this.btnAuto.FlatAppearance.BorderSize = 0;
			this.player.Controls.Add(this.btnAuto);
			#endregion 

			#region VideoPlayer
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.player);
			this.Controls.Add(this.elementHost);
			this.elementHost.BringToFront();
			this.Name = "VideoPlayer";
			this.player.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.player_MouseDoubleClick);
			this.ResumeLayout(false);
			#endregion

			#region 设置事件
			this.btnAuto.Click += (sender, e) => { this.btnAuto_Click(sender, e); };
			#endregion
		}
		#endregion 
	}
}
