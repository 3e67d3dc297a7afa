/*
 * Attached ShowCharacter property for a TextBox. Setting it true hooks a Loaded handler that walks
 * the box in cells of font-size width and height, line by line from the right edge leftward, and
 * tests each cell through SnapshotHelper.GetColorImage. Hits found while the column index is below
 * 32 are counted in ns. At the first column-0 cell that fails the test, the handler scrolls the
 * box, appends newlines until ns is a multiple of 32, and returns.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CalviVel.Controls
{
    /// <summary>
    /// 输入框输入输入字符长度限制
    /// </summary>
    public partial class TextBoxCharacterHelper
    {
        public static readonly DependencyProperty ShowCharacterProperty =
             DependencyProperty.RegisterAttached("ShowCharacter",
             typeof(bool), typeof(TextBoxCharacterHelper),
             new UIPropertyMetadata(false, OnShowCharacterChanged));

        public static bool GetShowCharacter(DependencyObject obj)
        {
            return (bool)obj.GetValue(ShowCharacterProperty);
        }

        public static void SetShowCharacter(DependencyObject obj, bool value)
        {
            obj.SetValue(ShowCharacterProperty, value);
        }

        public static void OnShowCharacterChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            TextBox txt = d as TextBox;
            // A false value, or a target that is not a TextBox, attaches nothing.
            if (e.NewValue != null && (bool)e.NewValue == true)
            {
                RoutedEventHandler loadHandler = null;

                loadHandler = (s1, e1) =>
                {
                    double ymax = 0;

                    // ActualHeight 30 with FontSize 12 gives RowNum 2 (2.5 minus 0.4, truncated)
                    // and crHeight |30 − 2.8 × 12| / 2 = 1.8, the top of the first cell.
                    int RowNum = (int)(txt.ActualHeight / txt.FontSize - 0.4);
                    double crHeight = Math.Abs(txt.ActualHeight - (RowNum + 0.8) * txt.FontSize) / 2;

                    for (int line = 0, ns = 0; line <= txt.Text.Split('\n').Length; line++)
                    {
                        // When RowNum is 0 only the rightmost cell of each line is tested;
                        // otherwise the column limit is ActualWidth divided by FontSize.
                        for (int row = 0; row <= (RowNum == 0 ? 0 : txt.ActualWidth / txt.FontSize); row++)
                        {
                            ymax = txt.Text.Split('\n').Length * txt.FontSize;
                            if (SnapshotHelper.GetColorImage(txt
                  , new Point(txt.ActualWidth - row * txt.FontSize, crHeight + line * txt.FontSize)
                  , new Point(txt.ActualWidth - (row + 1) * txt.FontSize, crHeight + (line + 1) * txt.FontSize)))
                            {
                                if (row < 32)
                                {
                                    ns++;
                                }
                                else if ((ns % 32) == 0)
                                {
                                    line++; row = 0;
                                }
                                else
                                    row++;
                            }
                            else if (row == 0)
                            {
                                // Scrolls by half of how far the text height exceeds the box: 10
                                // lines at size 12 give ymax 120, so a 60-high box scrolls to 30.
                                // A negative result becomes 0.
                                double top = (ymax - txt.ActualHeight) / 2;
                                txt.ScrollToVerticalOffset(top < 0 ? 0 : top);
                                System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
                                sw.Start();
                                while (sw.ElapsedMilliseconds < 10) { }
                                sw.Stop();
                                // Appends 32 − ns % 32 newlines: ns 5 appends 27 and becomes 32,
                                // while ns 32 appends 32 and stays 32.
                                for (int rows = 0; rows < 32 - ns % 32; rows++)
                                    txt.Text += "\n";
                                if ((ns % 32) != 0)
                                {
                                    ns += 32 - ns % 32;
                                }
                                return;
                            }
                        }
                    }
                };

                if (txt != null)
                {
                    txt.Loaded += loadHandler;
                }
            }
        }
    }


}
