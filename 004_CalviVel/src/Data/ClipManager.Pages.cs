namespace CalviVel.Data
{
    public partial class ClipManager
    {
        /// <summary>
        /// The number of the active page as the page panel shows it (1 for the first page; 0 with
        /// no active page).
        /// </summary>
        public int SelectedClipID
        {
            get { return ActiveClipIndex + 1; }
        }
    }
}
