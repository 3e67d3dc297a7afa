// Stands in for the touch screen's calibration library and device: points in memory, saved to a file.
namespace Microsoft.ApplicationId.TouchCalibration
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Windows;

    public class TouchCalibrationManager
    {
        /// <summary>The regions one calibration touches.</summary>
        public const int RequiredPoints = 6;

        private static readonly List<Point> points = new List<Point>();

        public static TouchCalibrationManager Instance { get; } = new TouchCalibrationManager();

        /// <summary>The points of the calibration under way, in the order they were touched.</summary>
        public static IList<Point> CalibrationPoints
        {
            get { return points; }
        }

        /// <summary>The file Save writes.</summary>
        public string FilePath { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TouchCalibration.txt");

        public bool IsValid
        {
            get { return points.Count == RequiredPoints; }
        }

        /// <summary>Starts over: the points touched so far are dropped.</summary>
        public void StartCalibration()
        {
            points.Clear();
        }

        /// <summary>The point to touch in a region of the given size: its centre.</summary>
        public Point GetCalibrationPoint(Size region)
        {
            return new Point(region.Width / 2, region.Height / 2);
        }

        /// <summary>Records a touched point (up to RequiredPoints) with the size of the touch.</summary>
        public void AddCalibrationPoint(Point point, Size touchSize)
        {
            if (points.Count < RequiredPoints)
            {
                points.Add(point);
            }
        }

        /// <summary>Writes the points, one "x,y" line each.</summary>
        public void Save()
        {
            File.WriteAllLines(this.FilePath, points.Select(p => p.X.ToString(CultureInfo.InvariantCulture) + "," + p.Y.ToString(CultureInfo.InvariantCulture)));
        }
    }
}

namespace Microsoft.Windows.Calibration
{
    using Microsoft.ApplicationId.TouchCalibration;

    public static class CalibrationManager
    {
        /// <summary>Whether the device's calibration is complete.</summary>
        public static bool IsValid
        {
            get { return TouchCalibrationManager.Instance.IsValid; }
        }
    }
}
