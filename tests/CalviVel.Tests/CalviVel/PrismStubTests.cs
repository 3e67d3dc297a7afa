using System.Collections.Generic;
using global::CalviVel.Views.Video;
using Microsoft.Practices.Prism.Events;
using VBoard.Events;
using Xunit;

namespace CalviVel.Tests.CalviVel
{
    // Prism stand-ins seen through the program's classes that load without WPF.
    public class PrismStubTests
    {
        [Fact]
        public void ViewModelRaisesTheChangedProperty()
        {
            var model = new OtherSettingViewModel();
            var raised = new List<string>();
            model.PropertyChanged += (s, e) => raised.Add(e.PropertyName);

            model.VideoBitrate = 600;
            model.FPS = 30;

            Assert.Equal(new[] { "VideoBitrate", "FPS" }, raised);
        }

        [Fact]
        public void PublishedEventReachesEverySubscriber()
        {
            var aggregator = new EventAggregator();
            var payload = new UIEventPayload { Parameter = "ShowVideoView" };
            object first = null, second = null;
            aggregator.GetEvent<UINotifyEvent>().Subscribe(p => first = p.Parameter);
            aggregator.GetEvent<UINotifyEvent>().Subscribe(p => second = p.Parameter, ThreadOption.PublisherThread, true);

            aggregator.GetEvent<UINotifyEvent>().Publish(payload);

            Assert.Equal("ShowVideoView", first);
            Assert.Equal("ShowVideoView", second);
        }
    }
}
