/*
 * Holds one block of auxiliary audio: an unmanaged data pointer with its byte length, sample rate
 * and channel count, an optional side-info buffer with its length, and a packet flag.
 */
using System;

namespace Mirivan.AudioAux
{
    public class AuxDataEx
    {
        public IntPtr auxDataBuffer;
        public int auxDataBuferLength;
        public int sampleRate;
        public int channelCount;
        //边信息
        public IntPtr mediaSideInfoBuffer;
        public int mediaSideInfoLength;
        //Packet标识
        public bool packet;

        /// <summary>
        /// Every pointer starts as IntPtr.Zero and every count as 0, so an unfilled instance
        /// carries no buffer.
        /// </summary>
        public AuxDataEx()
        {
            auxDataBuffer = IntPtr.Zero;
            auxDataBuferLength = 0;
            sampleRate = 0;
            channelCount = 0;
            mediaSideInfoBuffer = IntPtr.Zero;
            mediaSideInfoLength = 0;
            packet = false;
        }
    }
}
