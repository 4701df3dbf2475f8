namespace RemoteExplorer
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// Shows an image in its original size, or within OpenImageMaxWidth x OpenImageMaxHeight, as the
    /// Images options say.
    /// </summary>
    public class FormImage : Form
    {
        private PictureBox pictureBox1;

        public FormImage(string fpath)
        {
            this.InitializeComponent();

            this.Icon = Properties.Resources.logo;
            this.Text = Path.GetFileName(fpath);

            // The image is copied, so the file is not kept open.
            using (FileStream fs = new FileStream(fpath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (Image image = Image.FromStream(fs))
            {
                this.pictureBox1.Image = new Bitmap(image);
            }

            this.ClientSize = FormImage.getimagesize(this.pictureBox1.Image.Size);
        }

        /// <summary>
        /// The original size, or the size scaled down to fit the maximum, keeping the proportions;
        /// a smaller image is not made larger.
        /// </summary>
        public static Size getimagesize(Size size)
        {
            if (Common.settings.OpenImageOriginal)
            {
                return size;
            }

            double scale = Math.Min(1.0, Math.Min((double)Common.settings.OpenImageMaxWidth / size.Width, (double)Common.settings.OpenImageMaxHeight / size.Height));
            return new Size((int)Math.Round(size.Width * scale), (int)Math.Round(size.Height * scale));
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // FormImage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBox1);
            this.Name = "FormImage";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
