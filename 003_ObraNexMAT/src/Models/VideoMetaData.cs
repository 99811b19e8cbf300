/*
 * Holds a video file name together with an array of frame time offsets.
 */
using System;

namespace ObraNex.MAT.Models
{
    public class VideoMetaData
    {
        public VideoMetaData()
        {
        }

        public TimeSpan[] FrameTimes { get; set; }

        public string FileName { get; set; }
    }
}
