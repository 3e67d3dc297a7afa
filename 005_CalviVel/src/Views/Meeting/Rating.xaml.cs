/*
 * A five-star rating control. Setting Score selects a star by raising Click on the matching
 * button, so star selection runs through whatever Click handlers the XAML has wired. star1_Click
 * copies the clicked button's Content into UIStateViewModel.ScoreStarLabelInfo.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using CalviVel.ViewModels.Meeting;

namespace CalviVel.Views.Meeting
{
    /// <summary>
    /// Rating.xaml 的交互逻辑
    /// </summary>
    public partial class Rating : UserControl
    {
        List<Button> starList;

        public Rating()
        {
            InitializeComponent();
            Init();
        }

        private void Init()
        {
            // This must run after InitializeComponent, which assigns the star fields; index 0
            // through 4 maps to star1 through star5.
            this.starList = new List<Button>();
            this.starList.Add(this.star1);
            this.starList.Add(this.star2);
            this.starList.Add(this.star3);
            this.starList.Add(this.star4);
            this.starList.Add(this.star5);
        }

        #region Dependency Property

        // Using a DependencyProperty as the backing store for Score.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ScoreProperty =
            DependencyProperty.Register("Score",
            typeof(double),
            typeof(Rating),
            new PropertyMetadata(new PropertyChangedCallback(OnScorePropertyChanged)));

        private void SetScoreValue(object score)
        {
            if (score == null)
                return;

            // Score is a double, so 3.0 prints as "3" and parses, but 3.5 prints as "3.5" and
            // Int32.Parse throws a FormatException.
            int scoreInt = Int32.Parse(score.ToString());
            // Values outside 1 to 5, such as 0 or 6, select no star. The default of 0 never
            // reaches this method, because the changed-callback does not run for the default
            // value.
            if (scoreInt >= 1 && scoreInt <= 5)
            {
                Button btn = this.starList[scoreInt - 1];
                // A score of 4 picks starList[3], which is star4, and raises Click on it as if the
                // user had clicked it.
                btn.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
            }
        }

        public double Score
        {
            get { return (double)GetValue(ScoreProperty); }
            set { SetValue(ScoreProperty, value); }
        }
        #endregion

        #region Events
        /// <summary>
        /// Registered only on Rating, so d is always a Rating here.
        /// </summary>
        private static void OnScorePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Rating rating = d as Rating;
            rating.SetScoreValue(e.NewValue);
        }
        #endregion

        private void star1_Click(object sender, RoutedEventArgs e)
        {
            // Uses the Content of whichever button raised the event, so one handler can serve
            // several stars.
            UIStateViewModel.Instance.ScoreStarLabelInfo = ((Button)sender).Content.ToString();
        }
    }
}
