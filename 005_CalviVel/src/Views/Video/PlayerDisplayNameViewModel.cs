/*
 * Holds the bindable state of the name strip shown under each video: name, volume, audio flag and
 * visibility. VideoPlayer writes these fields through its own setters, and the strip's XAML binds
 * to them. Each setter raises PropertyChanged only when the new value differs, so repeated writes
 * of the same value cause no rebinding.
 */
using Microsoft.Practices.Prism.ViewModel;
using System.Windows;

namespace CalviVel.Views.Video
{
	public class PlayerDisplayNameViewModel : NotificationObject
	{
		#region 字段成员
		private string _DisplayName;
		private float _Volumn;
		private bool _IsAudioOn;
		/// <summary>
		/// Starts as Visibility.Visible, the enum's zero value, until VideoPlayer.ShowDisplayName
		/// assigns it.
		/// </summary>
		private Visibility _Visibility;
		#endregion

		#region 属性成员
		/// <summary>
		/// Player下部显示名字
		/// </summary>
		public string DisplayName
		{
			get { return _DisplayName; }
			set
			{
				if (_DisplayName != value)
				{
					_DisplayName = value;
					RaisePropertyChanged("DisplayName");
				}
			}
		}

		/// <summary>
		/// 音量值
		/// </summary>
		public float Volumn
		{
			get { return _Volumn; }
			set
			{
				// Exact float comparison, so any difference, however small, raises a notification.
				if (_Volumn != value)
				{
					_Volumn = value;
					RaisePropertyChanged("Volumn");
				}
			}
		}

		/// <summary>
		/// 用户音频是否显示
		/// </summary>
		public bool IsAudioOn
		{
			get { return _IsAudioOn; }
			set
			{
				if (_IsAudioOn != value)
				{
					_IsAudioOn = value;
					RaisePropertyChanged("IsAudioOn");
				}
			}
		}

		/// <summary>
		/// 是否显示
		/// </summary>
		public Visibility Visibility
		{
			get { return _Visibility; }
			set
			{
				if (_Visibility != value)
				{
					_Visibility = value;
					RaisePropertyChanged("Visibility");
				}
			}
		}
		#endregion
	}
}
