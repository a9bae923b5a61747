/*
 * Shows short, non-blocking pop-up notices in the bottom-right corner of the primary screen's
 * working area. The public methods choose a title and a background colour: red for errors, green
 * for success and blue for info. The one-argument ShowError uses "Error" as its title. All of them
 * pass to Show, which builds a borderless, topmost form with a bold title strip above the message,
 * shows it without blocking, and closes it after four seconds.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PalmScale.Toast
{
    /// <summary>
    /// Avisos breves en la esquina inferior derecha de la pantalla. No bloquean: cada aviso se
    /// muestra sin modo y se cierra solo a los pocos segundos.
    /// </summary>
    public static class ToastManager
    {
        public static void ShowError(string message)
        {
            ShowError("Error", message);
        }

        public static void ShowError(string title, string message)
        {
            Show(title, message, Color.Firebrick);
        }

        public static void ShowSuccess(string title, string message)
        {
            Show(title, message, Color.SeaGreen);
        }

        public static void ShowInfo(string title, string message)
        {
            Show(title, message, Color.SteelBlue);
        }

        private static void Show(string title, string message, Color color)
        {
            // Manual start position is required, or the Location computed below would be
            // overridden when the form is shown.
            Form toast = new Form
            {
                Name = "Toast",
                Text = title,
                FormBorderStyle = FormBorderStyle.None,
                ShowInTaskbar = false,
                TopMost = true,
                StartPosition = FormStartPosition.Manual,
                BackColor = color,
                Size = new Size(360, 90)
            };
            // The Fill label is added before the Top label because docking lays out the
            // later-added control first. That gives the title its strip and the message the rest;
            // swapping the two Adds would let the message cover the title.
            toast.Controls.Add(new Label { Name = "mensaje", Text = message, Dock = DockStyle.Fill, ForeColor = Color.White, Padding = new Padding(10) });
            toast.Controls.Add(new Label { Name = "titulo", Text = title, Dock = DockStyle.Top, ForeColor = Color.White, Font = new Font(toast.Font, FontStyle.Bold), Padding = new Padding(10, 6, 10, 0) });
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            // Leaves a 10-pixel margin: with a 1920x1040 working area the toast lands at
            // (1920-360-10, 1040-90-10) = (1550, 940).
            toast.Location = new Point(area.Right - toast.Width - 10, area.Bottom - toast.Height - 10);

            // This is the Windows Forms timer, so Tick runs on the UI thread and may close the
            // form directly. Each toast gets its own timer, which stops and disposes itself on the
            // first tick, so it fires once.
            Timer timer = new Timer { Interval = 4000 };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                timer.Dispose();
                toast.Close();
            };
            toast.Show();
            timer.Start();
        }
    }
}
