/*
 * Plays short notification sounds. The constructor loads the member-join and member-exit cues from
 * resources, while Stop halts every player field.
 */
using System.Media;
using System.Windows.Threading;

namespace CalviVel.Audio
{
    public class SoundPlayService
    {
        private SoundPlayer ringTonePlayer;

        private SoundPlayer hungupPlayer;

        private SoundPlayer connPlayer;

        private SoundPlayer errorPlayer;

        private SoundPlayer memeberJoin;

        private SoundPlayer memeberExit;

        public SoundPlayService()
        {
            InitPlayer();
        }

        /// <summary>
        /// Only the join and leave cues ship with the program; the other players stay unset.
        /// </summary>
        private void InitPlayer()
        {
            memeberJoin = new SoundPlayer(ZenveDex.Properties.Resources.memberjoin);
            memeberExit = new SoundPlayer(ZenveDex.Properties.Resources.memberexit);
        }

        public void Stop()
        {
            // The array also holds the players that are never assigned, and the null-conditional
            // call skips those.
            foreach (var player in new[] { ringTonePlayer, hungupPlayer, connPlayer, errorPlayer, memeberJoin, memeberExit })
            {
                player?.Stop();
            }
        }

        /// <summary>
        /// 播放成员加入的提示音
        /// </summary>
        public void PlayMemeberJoin()
        {
            // SoundPlayer.Play returns at once and plays on another thread, so a new call cuts off
            // a cue that is still sounding.
            memeberJoin.Play();
        }

        public void PlayMemberExit()
        {
            memeberExit.Play();
        }
    }
}
