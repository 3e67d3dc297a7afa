using System.Linq;
using global::CalviVel.Views.Video;
using Xunit;

namespace CalviVel.Tests.Video
{
    // The "other" video settings: the chosen entries carry over to the next settings view.
    public class OtherSettingTests
    {
        [Fact]
        public void AChoiceCarriesOver()
        {
            var first = new OtherSettingViewModel();
            first.SelectedEncodeResolution = first.EncodeResolutions.Last();
            var next = new OtherSettingViewModel();
            Assert.Equal("1920x1080", next.SelectedEncodeResolution.Name);
            Assert.Equal("640x360", next.SelectedCaptureResolution.Name);
        }
    }
}
