/*
 * Five-star rating control. Init gathers the five star buttons into starList in order. Clicking a
 * star resets every star, lights and tags stars from the first up to the clicked one, sets Score
 * to that count and copies the clicked button's content to
 * UIStateViewModel.Instance.ScoreStarLabelInfo. Any change to Score, by click or from outside,
 * runs OnScorePropertyChanged, which paints that many stars from the first with the on-colour.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CalviVel.Resource;
using CalviVel.ViewModels.Meeting;

namespace CalviVel.Views.Meeting
{
    /// <summary>
    /// Rating.xaml 的交互逻辑
    /// </summary>
    public partial class Rating : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// 使x:Name绑定到对象中的名为starList的变量中
        /// </summary>
        private List<Button> starList ;


        /// <summary>
        /// 添加依赖属性 利用这个属性来得到最终得分Score的值
        /// </summary>
        public static readonly DependencyProperty ScoreProperty = DependencyProperty.Register("Score", typeof(double), typeof(Rating), new PropertyMetadata(OnScorePropertyChanged));
        
        /// <summary>
        /// Init runs after InitializeComponent because star1 to star5 exist only once the markup is
        /// loaded.
        /// </summary>
        public Rating()
        {   
            InitializeComponent();
            Init();
        }

        /// <summary>
        /// 实例化list，添加五个按钮
        /// </summary>
        private void Init()
        {
            starList = new List<Button>();
            starList.Add(this.star1);
            starList.Add(this.star2);
            starList.Add(this.star3);
            starList.Add(this.star4);
            starList.Add(this.star5);
        }

        /// <summary>
        /// 更改星星的状态
        /// </summary>
        /// <param name="score">经过星星的显示</param>
        private void SetScoreValue(object score)
        {
           // Convert.ToInt32 rounds a double to the nearest even integer, so 2.5 gives 2 and 3.5
           // gives 4. The result must lie from 0 to 5 to index starList, and values below 1 paint
           // nothing.
           var scoreValue = System.Convert.ToInt32(score);
           
            for (int i = 0; i < scoreValue; i++)
            {
               starList[i].Background = UIColor.RatingStarStyleIsOnColor;
            }
        }

        /// <summary>
        /// 使得用户直接可以获取用户获得的分数
        /// </summary>
        public double Score
        {
            get { return (double)GetValue(ScoreProperty); }
            set { SetValue(ScoreProperty, value); }
        }

        /// <summary>
        /// 当Score属性发生变化的时候，会跳转至此方法
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnScorePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Rating r = d as Rating;

            if (e.Property == Rating.ScoreProperty)
            {
                r.SetScoreValue(e.NewValue);
            }
        }

        /// <summary>
        /// 根据star所在的位置定义相应点击时的状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void star1_Click(object sender, RoutedEventArgs e)
        {
            // The count runs from the first star to the clicked one; clicking star3 gives 3.
            int score = 0;
            for (int i = 0; i < 5; i++)
            {
                // Resetting every star first means a lower click after a higher one clears the
                // upper stars.
                starList[i].Background = UIColor.RatingStarStyleNotOnColor;
                starList[i].Tag = null;
            }
            Button starSender = (Button)sender;
            for (int i = 0; i < 5; i++)
            {
                BrushConverter bc = new BrushConverter();
                Brush brush = (Brush)bc.ConvertFromString("#d9dca7");
                starList[i].Background = brush;
                // Tag "1" marks a lit star; the reset loop above sets it back to null.
                starList[i].Tag = "1";
                score += 1;
                // Stars are matched by Name, so the loop stops at the clicked star. A button with
                // none of the five names would light all of them.
                if (starList[i].Name == starSender.Name)
                    break;
            }

            // If the count differs from the current Score, the change callback repaints those
            // stars with RatingStarStyleIsOnColor. Clicking the same star again leaves Score
            // unchanged, so no callback runs and the stars keep the brush set above.
            this.Score = (double)score;
            UIStateViewModel.Instance.ScoreStarLabelInfo = ((Button)sender).Content.ToString();
        }
    }
}
