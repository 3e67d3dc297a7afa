using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using InkPad.Common.WbCanvasCommon;

namespace CalviVel.Controls.InkPad
{
    /// <summary>
    /// 基础3.画图（Drawing features）中的3.1.5更新（UpdateAnalyzer），需要可以识别图形
    /// </summary>
    public class Analyser
    {
        /// <summary>
        /// The recognised shapes: their stroke classes (Controls/*Stroke.cs). Entries are matched
        /// exactly and case-sensitively against a stroke's runtime type name. Type.Name excludes
        /// the namespace, so only the short class name counts.
        /// </summary>
        private static List<string> AnalyserDictionary = new List<string>() { "LineStroke",
                                                                                "RectangleStroke",
                                                                                "EllipseStroke",
                                                                                "TriangleStroke" };

        /// <param name="strokesCollection"></param>
        /// <returns></returns>
        public static bool IsAnalyser(StrokeCollection strokesCollection)
        {

            // Null or empty input marks nothing and returns false.
            if (strokesCollection == null || !strokesCollection.Any())
            {
                return false;
            }
            // Only the first stroke's type decides. That one result is stamped on every stroke in
            // the collection.
            var name = strokesCollection.First().GetType().Name;

            bool isClick = AnalyserDictionary.Contains(name);

            // A stroke that already carries the marker makes the call return false at once.
            // Strokes visited before it keep the marker just added, so a collection can end up
            // partly marked. After any call, the first stroke carries the marker, so a repeat call
            // on the same collection returns false unless the marker was removed.
            foreach (var stroke in strokesCollection)
            {
                // Guid.Parse runs for every stroke and throws FormatException if the constant is
                // not a valid GUID string.
                if (stroke.ContainsPropertyData(Guid.Parse(ClassroomConstant.STROKE_ANALYSER)))
                    return false;
                stroke.AddPropertyData(Guid.Parse(ClassroomConstant.STROKE_ANALYSER), isClick);
            }

            // True means the type name matched and every stroke was newly marked.
            return isClick;
        }
    }
}
