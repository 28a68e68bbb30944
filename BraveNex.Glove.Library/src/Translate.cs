/*
 * Hosts a QuickTranslation panel that fills the whole client area. Its static Edit entry point
 * builds the form, lets the panel set itself up with the form and column, shows it modally,
 * disposes it, and returns the panel's Result.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace BraveNex.Glove.Library
{
    public class Translate : Form
    {
        public Translate()
        {
            InitializeComponent();
        }
		private QuickTranslation quick;
		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			// InitializeComponent never assigns components, so it stays null and only the base
			// disposal runs.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		    private void InitializeComponent()
    {
			this.quick = new BraveNex.Glove.Library.QuickTranslation();
			this.SuspendLayout();
			this.quick.Dock = System.Windows.Forms.DockStyle.Fill;
			this.quick.Location = new System.Drawing.Point(0, 0);
			this.quick.Name = "quick";
			this.quick.Padding = new System.Windows.Forms.Padding(10, 10, 10, 10);
			this.quick.Size = new System.Drawing.Size(520, 395);
			this.quick.TabIndex = 0;
			this.quick.Load += new System.EventHandler(this.quick_Load);
			// 
			// Translate
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(520, 395);
			this.Controls.Add(this.quick);
			this.Name = "Translate";
			this.Text = "Translate";
			this.Load += new System.EventHandler(this.Translate_Load);
			this.ResumeLayout(false);
    }

        private void quick_Load(object sender, EventArgs e)
        {

        }

        private void Translate_Load(object sender, EventArgs e)
        {
        }

		public static DialogResult Edit(xlgMapTableColumn ToEdit)
		{
            Translate self = new Translate();
			// SetupEdit must run before ShowDialog, which blocks until the form closes.
			self.quick.SetupEdit(self, ToEdit);
			self.ShowDialog();
			// Disposing the form also disposes the docked panel, so Result is read from an
			// already-disposed control.
			self.Dispose();
            // The panel's Result is returned instead of what ShowDialog returns, so the panel
            // decides whether the edit counts as accepted.
            return self.quick.Result;
		}
    }
}
