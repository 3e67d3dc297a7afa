/*
 * Feeds two UpdateMeetingStatusProtocol messages to a MeetingSessionManager, where the second
 * replaces member b with c. It checks that the meeting flags and active page follow the status. It
 * also checks that member a keeps its same object, that the sessions come out as a then c, and
 * that Reset leaves no meeting and no sessions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using global::CalviVel.Data;
using InkPad.Protocol.WP.Common;
using InkPad.Protocol.WP.Notify;
using Xunit;

namespace CalviVel.Tests.Core
{
    public class MeetingSessionManagerTests
    {
        [Fact]
        public void AStatusUpdateKeepsKnownMembersAndDropsTheOnesWhoLeft()
        {
            var meeting = new MeetingSessionManager();
            var page = Guid.NewGuid();
            var status = new UpdateMeetingStatusProtocol
            {
                MeetingID = "123456",
                IsHostRole = true,
                IsLocked = true,
                ActiveClipID = page,
                Sessions = new List<SessionData> { new SessionData { UserID = "a", Name = "A" }, new SessionData { UserID = "b", Name = "B" } },
            };
            meeting.Update(status);
            // Keeps the object for "a" so the later Assert.Same can prove the second update reused
            // it instead of creating a new one.
            var a = meeting["a"];

            // Reuses the same protocol object with only the session list changed.
            status.Sessions = new List<SessionData> { new SessionData { UserID = "a", Name = "A" }, new SessionData { UserID = "c", Name = "C" } };
            meeting.Update(status);

            Assert.True(meeting.InMeeting);
            Assert.True(meeting.IsLocked);
            Assert.Equal(page, meeting.ActiveClipID);
            Assert.Same(a, meeting["a"]);
            Assert.Equal(new[] { "a", "c" }, meeting.SessionsSnap.Select(s => s.UserID));
            meeting.Reset();
            Assert.False(meeting.InMeeting);
            Assert.Empty(meeting.Sessions);
        }
    }
}
