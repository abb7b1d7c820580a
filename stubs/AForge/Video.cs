// Stand-in for AForge.NET (AForge.Video): the frame event of a video source.
using System;
using System.Drawing;

namespace AForge.Video
{
    /// <summary> Neues Bild einer Videoquelle </summary>
    public class NewFrameEventArgs : EventArgs
    {
        /// <summary>
        /// This is always null here, unlike AForge, whose constructor takes the frame.
        /// </summary>
        public Bitmap Frame { get; }
    }

    public delegate void NewFrameEventHandler(object sender, NewFrameEventArgs eventArgs);
}
