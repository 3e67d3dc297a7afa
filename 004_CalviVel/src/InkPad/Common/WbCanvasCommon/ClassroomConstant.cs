namespace InkPad.Common.WbCanvasCommon
{
    public static class ClassroomConstant
    {
        /// <summary>
        /// The key under which a stroke carries its shape-recognition mark (Analyser).
        /// </summary>
        public const string STROKE_ANALYSER = "8F3B6C1E-2D47-4A59-9C0B-5E1F7A2D6B34";
    }
}
