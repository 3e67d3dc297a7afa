/*
 * Backs a settings panel whose four text boxes are capped at the view model's ExTagNumber and
 * whose four touch grids each choose a size preset. Each text-change handler parses the box's
 * text, logs the number, and writes ExTagNumber back into the box when the number is larger. A
 * touch on a grid stores that grid's index in the shared user settings. It then scales gdBody so
 * that its width matches the chosen preset.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using CalviVel.ViewModels.Menu;
using CalviVel.Utility;
using System.Windows.Resources;
using System.Windows.Input;
using CalviVel.Controls;

namespace CalviVel.Views.Menu
{
    /// <summary>
    /// SettingView.xaml 的交互逻辑
    /// </summary>
    public partial class SettingView : UserControl
    {
        /// <summary>
        /// Preset sizes indexed by grid: 0 is 102 by 57, 1 is 126 by 72, 2 is 150 by 84, and 3 is
        /// zero by zero.
        /// </summary>
        List<Size> touchSize;
        public SettingView(SettingViewModel model)
        {
            InitializeComponent();

            this.touchSize = new List<Size>();
            touchSize.Add(new Size(34 * 3, 19 * 3));
            touchSize.Add(new Size(42 * 3, 24 * 3));
            touchSize.Add(new Size(50 * 3, 28 * 3));
            touchSize.Add(new Size(0, 0));

            this.DataContext = model;
        }

        /// <summary>
        /// Empty or non-integer text makes Convert throw. The exception is swallowed and number
        /// stays 0, which never exceeds ExTagNumber unless that is negative. For example, with
        /// ExTagNumber 5, typing 12 resets the text to 5.
        /// </summary>
        private void tb1_TextChanged(object sender, TextChangedEventArgs e)
        {
            if ((this.DataContext as SettingViewModel) != null && (sender as TextBox) != null)
            {
                int number = 0;
                try
                {
                    number = Convert.ToInt32((sender as TextBox).Text);
                }
                catch
                {
                }
                LogHelper.WriteLog("change1: " + number);
                if (number > (this.DataContext as SettingViewModel).ExTagNumber)
                {
                    (sender as TextBox).Text = (this.DataContext as SettingViewModel).ExTagNumber.ToString();
                }
            }
        }

        /// <summary>
        /// Writing the capped value back raises this handler again, which then finds no excess and
        /// stops.
        /// </summary>
        private void tb2_TextChanged(object sender, TextChangedEventArgs e)
        {
            if ((this.DataContext as SettingViewModel) != null && (sender as TextBox) != null)
            {
                int number = 0;
                try
                {
                    number = Convert.ToInt32((sender as TextBox).Text);
                }
                catch
                {
                }
                LogHelper.WriteLog("change2: " + number);
                if (number > (this.DataContext as SettingViewModel).ExTagNumber)
                {
                    (sender as TextBox).Text = (this.DataContext as SettingViewModel).ExTagNumber.ToString();
                }
            }
        }

        /// <summary>
        /// The third box uses the same cap and the same parsing rule, with zero for unreadable
        /// text.
        /// </summary>
        private void tb3_TextChanged(object sender, TextChangedEventArgs e)
        {
            if ((this.DataContext as SettingViewModel) != null && (sender as TextBox) != null)
            {
                int number = 0;
                try
                {
                    number = Convert.ToInt32((sender as TextBox).Text);
                }
                catch
                {
                }
                LogHelper.WriteLog("change3: " + number);
                if (number > (this.DataContext as SettingViewModel).ExTagNumber)
                {
                    (sender as TextBox).Text = (this.DataContext as SettingViewModel).ExTagNumber.ToString();
                }
            }
        }

        /// <summary>
        /// The fourth box is capped the same way; only the log label differs.
        /// </summary>
        private void tb4_TextChanged(object sender, TextChangedEventArgs e)
        {
            if ((this.DataContext as SettingViewModel) != null && (sender as TextBox) != null)
            {
                int number = 0;
                try
                {
                    number = Convert.ToInt32((sender as TextBox).Text);
                }
                catch
                {
                }
                LogHelper.WriteLog("change4: " + number);
                if (number > (this.DataContext as SettingViewModel).ExTagNumber)
                {
                    (sender as TextBox).Text = (this.DataContext as SettingViewModel).ExTagNumber.ToString();
                }
            }
        }

        /// <summary>
        /// A grid name not listed keeps index 0. The scale is the preset width over gdBody's Width,
        /// applied from the top-left corner. If gdBody.Width is 204, grid1 gives 102/204 = 0.5,
        /// while grid4 maps to the zero size and gives scale 0.
        /// </summary>
        private void Grid_TouchDown(object sender, TouchEventArgs e)
        {
            Grid grid = sender as Grid;
            int radio = 0;
            switch (grid.Name)
            {
                case "grid1":
                    radio = 0;
                    break;
                case "grid2":
                    radio = 1;
                    break;
                case "grid3":
                    radio = 2;
                    break;
                case "grid4":
                    radio = 3;
                    break;
                default:
                    break;
            }
            CalviVel.BLL.UserSettingHelper.instance().RadioChoose = radio;
            double scale = touchSize[radio].Width / gdBody.Width;
            this.gdBody.RenderTransformOrigin = new Point(0, 0);
            this.gdBody.RenderTransform = new ScaleTransform(scale, scale);
        }
    }
}
