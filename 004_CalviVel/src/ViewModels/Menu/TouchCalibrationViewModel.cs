/*
 * Walks the user through touch calibration one area at a time. The constructor fixes six target
 * sizes, one per area. Each TouchCommand run takes the size whose index equals the number of
 * points TouchCalibrationManager has already recorded, turns it into a point and adds it. While
 * areas remain, Tip names the next one. After the sixth, IsSuccess is announced again, TouchResult
 * reports the outcome, the window closes on success, and the calibration is saved when the manager
 * reports it valid. RetryCommand restarts calibration.
 */
using Microsoft.ApplicationId.TouchCalibration;
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using CalviVel.Controls.Commands;

namespace CalviVel.ViewModels.Menu
{
    public class TouchCalibrationViewModel : NotificationObject
    {
        private string _Tip;

        public string Tip
        {
            get { return _Tip; }
            set
            {
                if (_Tip!=value)
                {
                    _Tip = value;
                    OnPropertyChanged(() => Tip);
                }
            }
        }

        private string _TouchResult;

        public string TouchResult
        {
            get { return _TouchResult; }
            set
            {
                if (_TouchResult!=value)
                {
                    _TouchResult = value;
                    OnPropertyChanged(() => TouchResult);
                }
            }
        }

       public bool IsSuccess
        {
            get
            {
                // Reads another class's state on each access, so bindings only see a new value
                // when a change is raised for this property.
                return Microsoft.Windows.Calibration.CalibrationManager.IsValid;
            }
        }

        public ICommand RetryCommand
        {
            get
            {
                return new ExecuteActionCommand(OnRetry);
            }
        }

        public ICommand TouchCommand
        {
            get
            {
                return new ExecuteActionCommand(OnTouch);
            }
        }
        /// <summary>
        /// One target size per calibration area, in touch order; its Count is the number of areas.
        /// </summary>
        private List<Size> sizes;
        public TouchCalibrationViewModel()
        {
            sizes = new List<Size>();
            sizes.Add(new Size(500, 500));
            // Only the first size exists at this point, so (500+500)/2+100 gives a width of 600.
            sizes.Add(new Size(sizes.Sum(s => s.Width + s.Height)/2+100, 463));
            sizes.Add(new Size(1200, 500));
            sizes.Add(new Size(1200, 40));
            // Averages the first four widths: (500+600+1200+1200)/4 gives 875.
            sizes.Add(new Size(sizes.Sum(s => s.Width)/4, 40));
            sizes.Add(new Size(320, 40));

            if (!IsSuccess)
            {
                // The area number is one-based: with no points recorded yet, the tip names area 1.
                Tip = "校准第"+(TouchCalibrationManager.CalibrationPoints.Count+1)+"个区域";
            }
            else
            {
                TouchResult = "校准成功";
            }
        }

        // 重试
        private void OnRetry()
        {
            // Send is the highest dispatcher priority, so the restart runs ahead of other queued
            // work.
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
            {
                TouchCalibrationManager.Instance.StartCalibration();
            }), DispatcherPriority.Send);

          
        }

        // 触摸校准
        private void OnTouch(CommandParameterEx args)
        {
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
            {
                // Once all six points are recorded, further touches do nothing.
                if (sizes.Count>TouchCalibrationManager.CalibrationPoints.Count)
                {
                    var point = TouchCalibrationManager.Instance.GetCalibrationPoint(sizes[TouchCalibrationManager.CalibrationPoints.Count]);
                    TouchCalibrationManager.Instance.AddCalibrationPoint(point, new Size(1, 1));                   
                    // Checked again because the add has just raised the point count by one.
                    if (sizes.Count > TouchCalibrationManager.CalibrationPoints.Count)
                    {
                        Tip = "校准第" + (TouchCalibrationManager.CalibrationPoints.Count + 1) + "个区域";
                    }              
                    else
                    {
                        // IsSuccess has no backing field, so this notification is what makes
                        // bindings read CalibrationManager.IsValid again.
                        OnPropertyChanged(() => IsSuccess);

                        if (IsSuccess)
                        {
                            TouchResult = "校准成功";                            
                            args.Window.Close();
                        }
                        else
                        {
                            TouchResult = "校准失败";
                        }

                        // Saving depends on the manager's own IsValid, not on IsSuccess, which
                        // reads a different class.
                        if (TouchCalibrationManager.Instance.IsValid)
                        {
                            TouchCalibrationManager.Instance.Save();
                        }
                    }
                }
             
            }), DispatcherPriority.Normal);
          
        }
    }
}
