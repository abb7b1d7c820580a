// Stand-in for AForge.NET (AForge.Video.FFMPEG): writing a video file. FFmpeg is not served here, so no file can be
// opened (and no camera delivers frames: the device list of AForge.Video.DirectShow is empty).
using System;
using System.Drawing;

namespace AForge.Video.FFMPEG
{
    public enum VideoCodec { MPEG4 }

    /// <summary> Schreibt Bilder als Video in eine Datei; ohne FFmpeg schlägt jeder Aufruf fehl </summary>
    public class VideoFileWriter
    {
        public void Open(string csFileName, int nWidth, int nHeight, int nFrameRate, VideoCodec eCodec)
        {
            throw KeinFFmpeg();
        }

        public void WriteVideoFrame(Bitmap clFrame)
        {
            throw KeinFFmpeg();
        }

        public void Close()
        {
            throw KeinFFmpeg();
        }

        private static Exception KeinFFmpeg()
        {
            return new InvalidOperationException("FFmpeg is not available: no video file can be written.");
        }
    }
}
