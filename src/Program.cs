/*
 * Builds one window sized to the built-in background, with the downloaded random image at its
 * top-left and the built-in tag at its bottom-right, then runs it until closed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Giphy
{
    public static class Program
    {
        /// <summary>
        /// Shows the background, a random image and the tag in one window.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Loader loader = new Loader();
            Form form = new Form();
            PictureBox gif = new PictureBox();
            PictureBox tag = new PictureBox();

            form.BackgroundImage = loader.GetBackground();
            form.ClientSize = form.BackgroundImage.Size;
            gif.Image = loader.GetImage(loader.GetScreensaverGif());
            gif.SizeMode = PictureBoxSizeMode.AutoSize;
            tag.Image = loader.GetTag();
            tag.SizeMode = PictureBoxSizeMode.AutoSize;
            // Subtracting the tag size from the client size aligns its bottom-right corner with
            // the window's; e.g. a 800x600 client and 100x40 tag give (700, 560).
            tag.Location = new Point(form.ClientSize.Width - tag.Image.Width, form.ClientSize.Height - tag.Image.Height);
            form.Controls.Add(gif);
            form.Controls.Add(tag);

            Application.Run(form);
        }
    }
}
