/*
 * Backs a calibration tip window whose start command closes the window passed in its parameter.
 * The first run also sets Step1 from true to false, which raises a change notification, and then
 * both paths queue the same close at idle priority.
 */
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Windows.Input;
using System.Windows.Threading;
using CalviVel.Controls.Commands;

namespace CalviVel.ViewModels.Menu
{
    public class TouchCalibrationTipViewModel : NotificationObject
    {
        private bool _Step1=true;

        public ICommand StartCommand
        {
            get
            {
                // A new command object is built on every read of the getter.
                return new ExecuteActionCommand(OnStarted);
            }
        }

        public bool Step1
        {
            get { return _Step1; }
            set
            {
                if (_Step1!=value)
                {
                    _Step1 = value;
                    OnPropertyChanged(() => Step1);
                }
            }
        }

        public TouchCalibrationTipViewModel()
        {

        }

       

        private void OnStarted(CommandParameterEx args)
        {
            if (Step1==true)
            {
                Step1 = false;
                // BeginInvoke returns at once, so the close runs after this handler has finished
                // and the dispatcher is idle.
                Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                {
                    args.Window.Close();
                }), DispatcherPriority.ApplicationIdle);

                return;
            }          

            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
            {
                args.Window.Close();
            }), DispatcherPriority.ApplicationIdle);
        }

    }
}
