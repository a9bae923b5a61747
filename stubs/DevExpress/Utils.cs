// Stand-in for the DevExpress WinForms controls (DevExpress is not served by any registry here),
// written from the callers: shared appearance and image holders, accepted and ignored.
using System.Drawing;
using System.IO;

namespace DevExpress.Utils
{
    public enum SvgImageColorizationMode { None, Default, Full, CommonPalette }

    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
    }

    public class AppearanceObject
    {
        public Font Font { get; set; }
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
    }

    public class StateAppearances
    {
        public AppearanceObject Default { get; } = new AppearanceObject();
        public AppearanceObject Disabled { get; } = new AppearanceObject();
        public AppearanceObject Hovered { get; } = new AppearanceObject();
        public AppearanceObject Normal { get; } = new AppearanceObject();
        public AppearanceObject Pressed { get; } = new AppearanceObject();
    }

    public class ImageOptions
    {
        public Svg.SvgImage SvgImage { get; set; }
        public Size SvgImageSize { get; set; }
        public Image Image { get; set; }
    }
}

namespace DevExpress.Utils.Svg
{
    public class SvgImage
    {
        private readonly byte[] data;

        /// <summary>
        /// Copies the stream's bytes without reading them as SVG, while the DevExpress class parses
        /// the markup it is given.
        /// </summary>
        public SvgImage(Stream s)
        {
            var m = new MemoryStream();
            s.CopyTo(m);
            data = m.ToArray();
        }
    }
}
