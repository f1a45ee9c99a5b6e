// Stand-in for the DevExpress WinForms suite (DevExpress.Utils.Drawing): brushes made for one paint pass.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DevExpress.Utils.Drawing
{
    /// <summary>Hands out brushes over a Graphics and disposes them when the paint pass ends.</summary>
    public class GraphicsCache : IDisposable
    {
        readonly List<Brush> brushes = new List<Brush>();

        public GraphicsCache(Graphics graphics)
        {
            Graphics = graphics;
        }

        public Graphics Graphics { get; }

        public Brush GetGradientBrush(Rectangle rect, Color startColor, Color endColor, LinearGradientMode mode)
        {
            var brush = new LinearGradientBrush(rect, startColor, endColor, mode);
            brushes.Add(brush);
            return brush;
        }

        public void Dispose()
        {
            brushes.ForEach(b => b.Dispose());
            brushes.Clear();
        }
    }
}
