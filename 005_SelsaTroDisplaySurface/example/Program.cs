using System;
using System.Windows.Forms;
using BufferAcquisition;
using SelsaTro.DisplaySurface;

namespace DispSurfExample
{
    /// <summary>
    /// The host's part for DispSurf: a form that shows a frame acquired from board 0. Right-click
    /// the frame for the zoom and palette menus.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            CircularAcquisition board = new CircularAcquisition();
            board.Open(0);
            board.Setup(1);
            board.StartAcquisition();
            BufferInfo frame = new BufferInfo();
            board.WaitForFrameDone(5000, ref frame);
            board.StopAcquisition();

            Form form = new Form();
            form.Text = "DispSurf";
            DispSurf display = new DispSurf();
            display.Dock = DockStyle.Fill;
            // The bitmap shares the buffer's memory, so the board stays set up while it is shown.
            display.Image = board.GetBufferBitmap(frame.m_BufferNumber);
            form.Controls.Add(display);
            Application.Run(form);

            board.Cleanup();
            board.Close();
        }
    }
}
