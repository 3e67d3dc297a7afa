using System.Media;
using System.Windows.Threading;

namespace CalviVel.Audio
{
    /// <summary>
    /// Plays the join, leave and other call sound cues, with one SoundPlayer per cue.
    /// </summary>
    public class SoundPlayService
    {
        private SoundPlayer ringTonePlayer;

        private SoundPlayer hungupPlayer;

        private SoundPlayer connPlayer;

        private SoundPlayer errorPlayer;

        private SoundPlayer memeberJoin;

        private SoundPlayer memeberExit;

        /// <summary>
        /// Each SoundPlayer plays a single sound, so a separate player is kept for every cue.
        /// </summary>
        public SoundPlayService()
        {
        }

        private void InitPlayer()
        {
        }

        /// <summary>
        /// Stops playback of the cues.
        /// </summary>
        public void Stop()
        {
        }

        /// <summary>
        /// 播放成员加入的提示音
        /// </summary>
        public void PlayMemeberJoin()
        {
        }

        /// <summary>
        /// Plays the cue when a participant leaves the meeting.
        /// </summary>
        public void PlayMemberExit()
        {
        }
    }
}
