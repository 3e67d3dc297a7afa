/*
 * Carries a zoom percent, a clip and an ink pad together as one object, and its string form is the
 * percent alone.
 */
using CalviVel.Controls.InkPad;
using CalviVel.Data;
using System.Windows.Controls;

namespace CalviVel.ViewModels.Ink
{
    public class NagativeViewParameter
    {
        double percent;

        public double Percent
        {
            get { return percent; }
            set { percent = value; }
        }

        public override string ToString()
        {
            // Uses double formatting, so 75.0 gives "75" and 62.5 gives "62.5" in cultures that
            // use a dot separator.
            return percent.ToString();
        }

        Clip _clip;

        public Clip clip
        {
            get { return _clip; }
            set { _clip = value; }
        }

        InkPadCanvas _inkPad;

        public InkPadCanvas InkPad
        {
            get { return _inkPad; }
            set { _inkPad = value; }
        }
    }
}
