/*
 * Plain data holder for a video: its length, the real clock times it starts and ends, a format
 * string and a frame rate.
 */
using System;
using System.Xml.Serialization;

namespace FF14TextReader
{
    /// <summary>
    /// 動画メタデータ
    /// </summary>
    class MovieMetaData
    {
        public TimeSpan MovieTime { get; set; }
        public DateTime StartRealTime { get; set; }
        public DateTime EndRealTime { get; set; }
        public string Format { get; set; }
        public int FPS { get; set; }
    }
}
