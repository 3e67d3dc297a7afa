using System.Linq;
using global::CalviVel.Data;
using global::CalviVel.Views.Video;
using Xunit;

namespace CalviVel.Tests.Video
{
    // The "other" video settings: the resolution lists are filled, and the chosen entries
    // carry over to the next settings view.
    public class OtherSettingTests
    {
        [Fact]
        public void TheResolutionListsAreFilled_AndAChoiceCarriesOver()
        {
            var first = new OtherSettingViewModel();
            Assert.Equal("640x360", first.SelectedCaptureResolution.Name);
            Assert.Equal(first.CaptureResolutions.Select(r => r.Name), first.EncodeResolutions.Select(r => r.Name));
            Assert.Equal(int.Parse(AppData.Current.Constants.Videobitrate), first.VideoBitrate);
            Assert.Equal(int.Parse(AppData.Current.Constants.FPS), first.FPS);

            first.SelectedEncodeResolution = first.EncodeResolutions.Last();
            var next = new OtherSettingViewModel();
            Assert.Equal("1920x1080", next.SelectedEncodeResolution.Name);
            Assert.Equal("640x360", next.SelectedCaptureResolution.Name);
        }
    }
}
