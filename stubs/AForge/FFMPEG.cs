// Stand-in for AForge.NET (AForge.Video.FFMPEG): writing a video file. FFmpeg is not served here.
using System;
using System.Drawing;

namespace AForge.Video.FFMPEG
{
    public enum VideoCodec { MPEG4 }

    /// <summary> Schreibt Bilder als Video in eine Datei </summary>
    public class VideoFileWriter
    {
        public void Open(string csFileName, int nWidth, int nHeight, int nFrameRate, VideoCodec eCodec)
        {
            throw new NotImplementedException("issue 9: webcam video recording");
        }

        public void WriteVideoFrame(Bitmap clFrame)
        {
            throw new NotImplementedException("issue 9: webcam video recording");
        }

        public void Close()
        {
            throw new NotImplementedException("issue 9: webcam video recording");
        }
    }
}
