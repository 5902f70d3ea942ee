/*
 * A small fixed-size dialog with no control box that shows a marquee progress bar and a caption
 * while a file is opened or saved. Setting Type rewrites the window title and label, so the
 * designer's opening texts stay on screen until Type is set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AutomatGenerator
{
    public class FormOpenSaveSettings : Form
    {
        private System.ComponentModel.IContainer components;
        private Label labelText;
        private ProgressBar progressBar1;

        /// <summary>
        /// Zdali se jedn<64> o otevr<76>en<65> nebo ulo<6C>en< 
        /// </summary>
        private FormStateDialogType _type;

        /// <summary>
        /// Vy<EFBFBD>ist<73>me zdroje, u<> t<>m, co se pou<6F><75>vali
        /// </summary>
        /// <param name="disposing">Pokud true, pool<6F><6C> by se m<>lo dispose v<>ech zdroj<6F></param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never creates the components container, so it stays null and
            // only the base disposal runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelText = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // labelText
            // 
            this.labelText.AutoSize = true;
            this.labelText.Location = new System.Drawing.Point(12, 18);
            this.labelText.Name = "labelText";
            this.labelText.Size = new System.Drawing.Size(142, 13);
            this.labelText.TabIndex = 0;
            this.labelText.Text = "Probíhá otevírání souboru...";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(12, 47);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(250, 23);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar1.TabIndex = 1;
            // 
            // FormOpenSaveSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(294, 82);
            this.ControlBox = false;
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.labelText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormOpenSaveSettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Otevírání souboru";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// The setter stores the value and then calls SetTextByType, so the title and label follow
        /// each assignment at once.
        /// </summary>
        public FormStateDialogType Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
                SetTextByType();
            }
        }

        public FormOpenSaveSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only Open selects the opening texts; every other value falls through to the saving
        /// texts.
        /// </summary>
        public void SetTextByType()
        {
            if (Type == FormStateDialogType.Open)
            {
                this.Text = "Otevírání souboru";
                labelText.Text = "Probíhá otevírání souboru...";
            }
            else
            {
                this.Text = "Ukládání souboru";
                labelText.Text = "Probíhá ukládání souboru...";
            }
        }
    }
}
