// Stand-in for AForge.NET (AForge.Video.DirectShow): the video input devices of the machine. DirectShow is not
// served here, so the device list is empty and no device can be started.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using AForge.Video;

namespace AForge.Video.DirectShow
{
    /// <summary> Gerätekategorien von DirectShow </summary>
    public static class FilterCategory
    {
        public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11d0-BD3B-00A0C911CE86");
    }

    /// <summary> Ein Gerät: sein Moniker </summary>
    public class FilterInfo
    {
        public string MonikerString { get; }
    }

    /// <summary> Die Geräte einer Kategorie; ohne DirectShow gibt es keine </summary>
    public class FilterInfoCollection : ReadOnlyCollection<FilterInfo>
    {
        public FilterInfoCollection(Guid clKategorie)
            : base(new List<FilterInfo>())
        {
        }
    }

    /// <summary> Bildgröße und Bildrate, die ein Gerät liefern kann </summary>
    public class VideoCapabilities
    {
        public Size FrameSize { get; }
        public int AverageFrameRate { get; }
    }

    /// <summary> Videogerät zum Moniker; ohne DirectShow gibt es keins: keine Formate, keine Bilder, Start/Stop schlagen fehl </summary>
    public class VideoCaptureDevice
    {
        private readonly string m_csMoniker;

        public VideoCaptureDevice(string csMonikerString)
        {
            m_csMoniker = csMonikerString;
        }

        public event NewFrameEventHandler NewFrame;

        public VideoCapabilities[] VideoCapabilities { get; } = new VideoCapabilities[0];
        public VideoCapabilities[] SnapshotCapabilities { get; } = new VideoCapabilities[0];
        public VideoCapabilities VideoResolution { get; set; }
        public VideoCapabilities SnapshotResolution { get; set; }

        public void Start()
        {
            throw KeinGeraet();
        }

        public void Stop()
        {
            throw KeinGeraet();
        }

        public void WaitForStop()
        {
            throw KeinGeraet();
        }

        private Exception KeinGeraet()
        {
            return new InvalidOperationException("Video device not found: " + m_csMoniker);
        }
    }
}
