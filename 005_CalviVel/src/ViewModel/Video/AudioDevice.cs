/*
 * Holds one device's identifier, list position and display name, used for audio endpoints and
 * cameras alike.
 */
namespace CalviVel.ViewModel.Video
{
    public class AudioDevice
    {
        public string Id { get; set; }
        public int Number { get; set; }
        public string Name { get; set; }
    }
}
