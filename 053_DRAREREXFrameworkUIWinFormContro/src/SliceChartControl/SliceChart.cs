/*
 * Draws a pie chart of percentage slices in sequence, each starting where the previous one ended.
 * Any remainder below 100 percent is filled with the free-space color. The pie is centered, with a
 * radius of half the smaller side minus the padding, and it repaints when slices are set or the
 * size changes.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;

using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.SliceChart;

namespace DRAREREX.Framework.UI.WinFormControls.SliceChartControl
{
    public class SliceChart : UserControl
    {
        /// <summary>
        /// Degrees per percent point: 360 / 100 = 3.6, so 25 percent spans 90 degrees.
        /// </summary>
        private const float DEGREE_IN_PERCENT = 360 / 100F; //3.6
        private const int MAX_PERCENT_VALUE = 100;

        private IEnumerable<ISlice> _slices;

        private readonly Color _freeSpaceColor;
        private readonly int _padding;
        private IContainer components;

        public SliceChart(Color freeSpaceColor, int padding)
        {
            _freeSpaceColor = freeSpaceColor;
            _padding = padding;
            _slices = new List<ISlice>();
            InitializeComponent();
        }

        public void SetSlices(IEnumerable<ISlice> slices)
        {
            // The sequence is kept as given and enumerated on every paint, so later changes to a
            // passed list show at the next repaint.
            _slices = Guard.ArgumentNotNull(slices, "slices");
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (_slices == null)
            {
                base.OnPaint(e);
                return;
            }
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            // Integer arithmetic: a 200 x 120 control with padding 10 gives radius 120 / 2 - 10 =
            // 50, centered at (100, 60).
            var radius = Width < Height ? Width / 2 - _padding : Height / 2 - _padding;
            var pointOfCenter = new Point(Width / 2, Height / 2);

            var drawnPercent = 0f;
            // Each slice starts at the running total; for example, slices of 30 and 45 percent
            // start at 0 and 108 degrees.
            foreach (var slice in _slices)
            {
                drawSlice(e.Graphics, slice.Color, slice.Percent, drawnPercent, radius, pointOfCenter);
                drawnPercent += slice.Percent;
            }

            // After 30 + 45 = 75 percent, a free slice of 25 percent is drawn starting at 270
            // degrees.
            if (drawnPercent < MAX_PERCENT_VALUE)
                drawSlice(e.Graphics, _freeSpaceColor, MAX_PERCENT_VALUE - drawnPercent, drawnPercent, radius, pointOfCenter);

            base.OnPaint(e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            Invalidate();
        }

        private static void drawSlice(Graphics graphics, Color sliceColor, float slicePercent,
            float usedSpaces, int radius, Point pointOfCenter)
        {
            using (var brush = new SolidBrush(sliceColor))
                using (var pen = new Pen(Color.Black))
                {
                    var diameter = 2 * radius;
                    // GDI+ measures angles in degrees clockwise from the x-axis. The slice is
                    // filled first and then outlined in black.
                    graphics.FillPie(brush, pointOfCenter.X - radius, pointOfCenter.Y - radius, diameter, diameter,
                                    usedSpaces * DEGREE_IN_PERCENT, slicePercent * DEGREE_IN_PERCENT);
                    graphics.DrawPie(pen, pointOfCenter.X - radius, pointOfCenter.Y - radius, diameter, diameter,
                                    usedSpaces * DEGREE_IN_PERCENT, slicePercent * DEGREE_IN_PERCENT);
                }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SliceChart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "SliceChart";
            this.ResumeLayout(false);
        }
    }
}
