/*
 * Backs the pen popup of the toolbar. It builds the colour and thickness choices, each wired to a
 * whiteboard command, and keeps IsPenMode in step with tool changes that arrive on the shared UI
 * event bus. The constructor fills both lists before subscribing, so the handlers find Thicknesses
 * already set. Pen-mode, thickness, circle-select and point-eraser events update the checked
 * thickness and IsPenMode. SwitchToInkMode publishes a pen event on that same bus only while pen
 * mode is off. A change of Global.OPSMode refreshes ShowInteligent and, when OPSMode turns off,
 * asks the ink manager to close the intelligent feature.
 */
using Microsoft.Practices.Prism.ViewModel;
using System.Windows.Input;
using System;
using System.Windows.Ink;
using System.Windows.Media;
using System.Collections.Generic;
using System.Linq;
using CalviVel.Controls.InkPad;
using CalviVel.Utility;
using Newtonsoft.Json;
using ZenveDex;

namespace CalviVel.ViewModels.Toolbar
{
    public class PenViewModel : NotificationObject
    {
        #region Collections
        private List<ThicknessDataModel> thicknesses;
        /// <summary>
        /// Assigned once in the constructor; the setter raises no PropertyChanged, so a view only
        /// sees a replaced list if it reads the property again.
        /// </summary>
        public List<ThicknessDataModel> Thicknesses
        {
            get { return thicknesses; }
            set { thicknesses = value; }
        }

        private List<ColorDataModel> colors;
        public List<ColorDataModel> Colors
        {
            get { return colors; }
            set { colors = value; }
        }

        #endregion

        #region Commands
        public ICommand PenCommand
        {
            get { return InkPadCommands.Pen; }
        }

        public ICommand HighlighterCommand
        {
            get { return InkPadCommands.Highlighter; }
        }
        #endregion

        #region Properties
        private bool _IsPenMode;
        public bool IsPenMode
        {
            get { return _IsPenMode; }
            set
            {
                // The equality check means setting the same value again raises nothing, so
                // repeated pen events cause no extra refresh.
                if (_IsPenMode != value)
                {
                    _IsPenMode = value;
                    RaisePropertyChanged(() => IsPenMode);
                }
            }
        }

        public double InteligentHeight
        {
            get
            {
                // Computed rather than stored: five times Constants.TOOLBARHEIGHT, so it follows
                // that constant and never raises PropertyChanged itself.
                return Constants.TOOLBARHEIGHT * 5;
            }
        }

        public bool ShowInteligent
        {
            get
            {
                // A null switch (never set) counts as shown; only an explicit false hides it.
                if (IsIntelligentSwitch.HasValue)
                {
                    return IsIntelligentSwitch.Value;
                }
                return true;
            }
        }

        private bool? isIntelligentSwitch;
        public bool? IsIntelligentSwitch
        {
            get { return isIntelligentSwitch; }
            set
            {
                // No equality check here, so every assignment notifies, even of the same value;
                // ShowInteligent is raised as well because it is computed from this field.
                isIntelligentSwitch = value;
                RaisePropertyChanged(() => IsIntelligentSwitch);
                RaisePropertyChanged(() => ShowInteligent);
            }
        }
        #endregion
        #region Constructors
        /// <summary>
        /// The palette (the whiteboard's, each swatch in the colour the pen draws with) and the
        /// thicknesses run the whiteboard's colour and thickness commands; the pen's first colour
        /// (red) and width (8, InkCommand) are checked at first.
        /// </summary>
        public PenViewModel()
        {
            // Each enum member's name is parsed by ColorConverter as a WPF colour name, so a
            // member whose name is not a known colour makes ConvertFromString throw and
            // construction fail; the enum value itself becomes the command parameter.
            Colors = Enum.GetValues(typeof(CalviVel.Controls.InkPad.StrokeEx.Color)).Cast<CalviVel.Controls.InkPad.StrokeEx.Color>()
                .Select(c => new ColorDataModel { Command = InkPadCommands.Color, CommandParameter = c, Color = new SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString(c.ToString())), IsChecked = c == CalviVel.Controls.InkPad.StrokeEx.Color.Red })
                .ToList();
            // Thickness and CommandParameter receive the same int: Thickness widens it to a double
            // for matching incoming thickness events, and CommandParameter keeps it as an int for
            // the command.
            Thicknesses = new[] { 2, 4, 8 }
                .Select(t => new ThicknessDataModel { Command = InkPadCommands.Thickness, Thickness = t, CommandParameter = t, Enabled = true, IsChecked = t == 8 })
                .ToList();
            // Subscribing last means no event can reach the handlers before Colors and Thicknesses
            // exist.
            RegisterEvent();
        }

        private void Global_OPSModeChanged(object sender, EventArgs e)
        {
            // Raised by name, unlike the other notifications, so renaming ShowInteligent would
            // stop this refresh without any compile error.
            RaisePropertyChanged("ShowInteligent");
            if (!CalviVel.Utility.Global.OPSMode)
            {
                // Any exception from CloseInteligent is discarded, so a failure there does not
                // propagate out of the OPSModeChanged event.
                try
                {
                    //关闭智能
                    App.CurrentInkManager.CloseInteligent();
                }
                catch (Exception)
                {
                }
            }
        }
        #endregion
        private void RegisterEvent()
        {
            EventBus.UIEvent.Subscribe(OnUIEvent);
            CalviVel.Utility.Global.OPSModeChanged += Global_OPSModeChanged;
        }

        private void OnUIEvent(UIEventArgs e)
        {
            switch (e.Type)
            {
                // Circle select, thickness, pen and eraser mode events reach this class; others are
                // ignored.
                case UIEventType.PenThickness:
                    HandlePenThickness(e);
                    break;
                case UIEventType.PenMode:
                    HandlePenMode(e);
                    break;
                // The lasso or the eraser took over, so the next pen choice switches back to ink.
                case UIEventType.CircleSelect:
                case UIEventType.PointEraserMode:
                    IsPenMode = false;
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Checks the thickness the event carries (a double); the others are unchecked.
        /// </summary>
        private void HandlePenThickness(UIEventArgs e)
        {
            // A boxed int or any other non-double parameter is ignored entirely. With 4.0, the 4
            // entry becomes checked and 2 and 8 unchecked; with a value matching none, such as
            // 3.0, all three end up unchecked.
            if (e.Parameter is double)
            {
                foreach (var thickness in Thicknesses)
                {
                    thickness.IsChecked = thickness.Thickness == (double)e.Parameter;
                }
            }
        }

        private void HandlePenMode(UIEventArgs e)
        {
            // Pen and highlighter both count as pen mode; any other tool, the ruler included,
            // clears it.
            switch (e.ToolType)
            {
                case ToolType.Pen:
                case ToolType.Highlighter:
                    IsPenMode = true;
                    break;
                default:
                    IsPenMode = false;
                    break;
            }
        }
        #region Methods
        internal void SwitchToInkMode()
        {
            // The guard skips publishing while pen mode is already on. A published Pen event
            // reaches the toolbar's handler, which runs the ink command, and this class's own
            // handler, which sets IsPenMode true.
            if (!IsPenMode)
            {
                EventBus.UIEvent.Publish(new UIEventArgs(UIEventType.PenMode, ToolType.Pen));
            }
        }
        #endregion
    }

    /// <summary>
    /// Pairs a DrawingAttributes object with a separate thickness value in two plain fields;
    /// neither setter raises change notification.
    /// </summary>
    public class PenAttributeColor
    {
        private DrawingAttributes penAttribute;

        public DrawingAttributes PenAttribute
        {
            get
            {
                return this.penAttribute;
            }
            set
            {
                this.penAttribute = value;
            }
        }

        private double thickness;

        public double Thickness
        {
            get
            {
                return this.thickness;
            }
            set
            {
                this.thickness = value;
            }
        }
    }
}
