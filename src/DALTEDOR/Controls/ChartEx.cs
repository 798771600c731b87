/*
 * Extends the Windows Forms chart with a context menu that copies, saves, previews and prints the
 * chart image or restores the axis range, and with Ctrl+drag panning of the first chart area. The
 * mouse handlers share IsMouseDown, LastPoint, dx and dy: MouseDown records the start point in
 * axis units, MouseMove shifts the axis limits by the offset from it, and MouseUp ends the drag
 * and turns range selection back on. The unzoom, MouseDown and MouseMove handlers read
 * ChartAreas[0] without a check, so a chart area has to exist before they run.
 */
using Microsoft.VisualBasic.Devices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace DALTEDOR.Controls
{
    public class ChartEx : Chart
    {
        internal ToolStripMenuItem miPrint;

        internal ToolStripMenuItem miPrintPreview;

        internal ToolStripMenuItem miSaveImageAs;

        internal ToolStripMenuItem miCopy;

        internal ToolStripMenuItem miUnZoom;

        internal ContextMenuStrip ChartContextMenu;

        private IContainer components = null;

        /// <summary>
        /// Set only by a Ctrl+MouseDown and cleared on MouseUp; MouseMove pans only while it is
        /// true.
        /// </summary>
        private bool IsMouseDown = false;

        /// <summary>
        /// Drag start in axis units, not pixels; it is not updated during the drag, so each move
        /// measures from this point.
        /// </summary>
        private PointF LastPoint;

        /// <summary>
        /// Latest pan offsets in axis units along X and Y, recomputed on every panning move.
        /// </summary>
        private double dx;

        private double dy;

        public ChartEx()
        {
            InitializeComponent();
        }

        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.MouseDown += new MouseEventHandler(this.ChartEx2_MouseDown);
            this.MouseMove += new MouseEventHandler(this.ChartEx2_MouseMove);
            this.MouseUp += new MouseEventHandler(this.ChartEx2_MouseUp);
            this.SelectionRangeChanging += new EventHandler<CursorEventArgs>(this.ChartEx2_SelectionRangeChanging);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChartEx));
            this.ChartContextMenu = new ContextMenuStrip(this.components);
            this.miCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.miCopy.Click += new System.EventHandler(miCopy_Click);
            this.miSaveImageAs = new System.Windows.Forms.ToolStripMenuItem();
            this.miSaveImageAs.Click += new System.EventHandler(SaveImageAsToolStripMenuItem_Click);
            this.miPrintPreview = new System.Windows.Forms.ToolStripMenuItem();
            this.miPrintPreview.Click += new System.EventHandler(PrintPreviewToolStripMenuItem_Click);
            this.miPrint = new System.Windows.Forms.ToolStripMenuItem();
            this.miPrint.Click += new System.EventHandler(PrintToolStripMenuItem_Click);
            this.miUnZoom = new System.Windows.Forms.ToolStripMenuItem();
            this.miUnZoom.Click += new System.EventHandler(imUnZoom_Click);
            this.ChartContextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            this.SuspendLayout();
            this.ChartContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
            this.miCopy,
            this.miSaveImageAs,
            this.miPrintPreview,
            this.miPrint,
            this.miUnZoom
            });
            this.ChartContextMenu.Name = "ChartContextMenu";
            resources.ApplyResources(this.ChartContextMenu, "ChartContextMenu");
            this.miCopy.Name = "miCopy";
            resources.ApplyResources(this.miCopy, "miCopy");
            this.miSaveImageAs.Name = "miSaveImageAs";
            resources.ApplyResources(this.miSaveImageAs, "miSaveImageAs");
            this.miPrintPreview.Name = "miPrintPreview";
            resources.ApplyResources(this.miPrintPreview, "miPrintPreview");
            this.miPrint.Name = "miPrint";
            resources.ApplyResources(this.miPrint, "miPrint");
            this.miUnZoom.Name = "miUnZoom";
            resources.ApplyResources(this.miUnZoom, "miUnZoom");
            base.ContextMenuStrip = this.ChartContextMenu;
            this.ChartContextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
            this.ResumeLayout(false);
        }

        private void SaveImageAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "image files (*.bmp)|*.bmp|All files (*.*)|*.*";
            if (sfd.ShowDialog(this) == DialogResult.OK)
            {
                // Always writes BMP, whatever extension the chosen file name has.
                SaveImage(sfd.FileName, ImageFormat.Bmp);
                SharedResources.Message.Msg.Simple(Type.Missing.ToString(), SharedResources.Message.MessageColor.Black, SharedResources.Message.MessageStyle.Normal, true);
            }
        }

        private void miCopy_Click(object sender, EventArgs e)
        {
            Stream mystream = new MemoryStream();
            SaveImage(mystream, ImageFormat.Bmp);
            // Rewinding is needed because SaveImage leaves the position at the end of the data;
            // without it Image.FromStream would start reading past the image.
            mystream.Position = 0;
            Image imgClip = Image.FromStream(mystream);
            Clipboard.SetImage(imgClip);
        }

        private void PrintPreviewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Printing.PrintPreview();
        }

        private void PrintToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Passing true shows the print dialog before printing.
            Printing.Print(true);
        }

        private void imUnZoom_Click(object sender, EventArgs e)
        {
            // Zooms each axis view back to the axis Minimum and Maximum; after a pan these are the
            // shifted limits, not the limits the chart started with.
            ChartAreas[0].AxisX.ScaleView.Zoom(ChartAreas[0].AxisX.Minimum, Convert.ToDouble(ChartAreas[0].AxisX.Maximum));
            ChartAreas[0].AxisY.ScaleView.Zoom(Convert.ToDouble(ChartAreas[0].AxisY.Minimum), Convert.ToDouble(ChartAreas[0].AxisY.Maximum));
        }

        private void ChartEx2_MouseDown(object sender, MouseEventArgs e)
        {
            // Only a Ctrl press starts panning; selection is switched off so the drag does not
            // also draw a range, and the zoom is reset so the pan moves the full axis limits.
            if (new Computer().Keyboard.CtrlKeyDown)
            {
                ChartAreas[0].CursorX.IsUserSelectionEnabled = false;
                ChartAreas[0].CursorY.IsUserSelectionEnabled = false;
                LastPoint = GetCoord(e.X, e.Y);
                ChartAreas[0].AxisY.ScaleView.ZoomReset();
                ChartAreas[0].AxisX.ScaleView.ZoomReset();
                IsMouseDown = true;
            }
        }

        private PointF GetCoord(int X, int Y)
        {
            PointF xy;
            // ChartArea.Position is in percent of the control, so X*100/Width gives a percent,
            // which is made relative to the area and scaled by axis range over area width.
            // Example: Width 500 and X 250 give 50; with area X 10, width 80 and axis 0..100 this
            // yields (50-10)*100/80+0 = 50. The Y term is negated because pixel rows grow
            // downward.
            xy = new PointF((float)(((double)X * 100.0 / (double)Size.Width - (double)ChartAreas[0].Position.X) * (double)(ChartAreas[0].AxisX.Maximum - ChartAreas[0].AxisX.Minimum) / (double)ChartAreas[0].Position.Width + (double)ChartAreas[0].AxisX.Minimum), Convert.ToSingle(-((double)Y * 100.0 / (double)Size.Height - (double)ChartAreas[0].Position.Y) * (double)(ChartAreas[0].AxisY.Maximum - ChartAreas[0].AxisY.Minimum) / (double)ChartAreas[0].Position.Height + (double)ChartAreas[0].AxisY.Minimum));
            return xy;
        }

        private void ChartEx2_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves without Ctrl are ignored, but IsMouseDown stays set until MouseUp, so pressing
            // Ctrl again mid-drag resumes panning.
            if (IsMouseDown && new Computer().Keyboard.CtrlKeyDown)
            {
                PointF p = default(PointF);
                p = GetCoord(e.X, e.Y);
                dx = p.X - LastPoint.X;
                dy = p.Y - LastPoint.Y;
                ChartAreas[0].CursorX.IsUserSelectionEnabled = false;
                ChartAreas[0].CursorY.IsUserSelectionEnabled = false;
                // Subtracting the offset moves the axis window opposite to the mouse, so the
                // plotted content follows the cursor.
                ChartAreas[0].AxisX.Minimum -= dx;
                ChartAreas[0].AxisX.Maximum -= dx;
                ChartAreas[0].AxisY.Minimum -= dy;
                ChartAreas[0].AxisY.Maximum -= dy;
                Console.WriteLine(dy);
            }
        }

        private void ChartEx2_MouseUp(object sender, MouseEventArgs e)
        {
            // A chart with no areas does nothing here; otherwise any drag ends and selection is
            // restored, even if Ctrl was never pressed.
            if (ChartAreas.Count > 0)
            {
                IsMouseDown = false;
                ChartAreas[0].CursorX.IsUserSelectionEnabled = true;
                ChartAreas[0].CursorY.IsUserSelectionEnabled = true;
            }
        }

        private void ChartEx2_SelectionRangeChanging(object sender, CursorEventArgs e)
        {
        }
    }
}
