/*
 * Edits the translation table of one mapped column inside an owner form, as a grid of In, Out,
 * Custom and Note rows plus a default value. SetupEdit must run first. It fills the grid and makes
 * OK and Cancel the owner's accept and cancel buttons. OK rebuilds the items from rows that have
 * an In, sets the switch expression and return type from the column, adds the translation to the
 * map if it is new, and closes the owner. Cancel only closes. Result tells the caller which one
 * closed it.
 */
using System;
using System.Windows.Forms;

namespace BraveNex.Glove.Library
{
    public class QuickTranslation : UserControl
    {
        public QuickTranslation()
        {
            InitializeComponent();
        }
		private DataGridView items;
		private DataGridViewTextBoxColumn colIn;
		private DataGridViewTextBoxColumn colOut;
		private DataGridViewTextBoxColumn colCustom;
		private DataGridViewTextBoxColumn colNote;
		private Panel bottom;
		private Label defaultLabel;
		private TextBox defaultText;
		private Button ok;
		private Button cancel;

		private Form owner;
		private xlgMapTableColumn column;
		private xlgMapTranslation translation;

		// Cancel until OK is pressed, so closing the window counts as Cancel.
		public DialogResult Result = DialogResult.Cancel;

		    private void InitializeComponent()
    {
			this.items = new System.Windows.Forms.DataGridView();
			this.colIn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colOut = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colCustom = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colNote = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.bottom = new System.Windows.Forms.Panel();
			this.defaultLabel = new System.Windows.Forms.Label();
			this.defaultText = new System.Windows.Forms.TextBox();
			this.ok = new System.Windows.Forms.Button();
			this.cancel = new System.Windows.Forms.Button();
			this.bottom.SuspendLayout();
			this.SuspendLayout();
			this.colIn.Name = "In";
			this.colIn.HeaderText = "In";
			this.colOut.Name = "Out";
			this.colOut.HeaderText = "Out";
			this.colCustom.Name = "Custom";
			this.colCustom.HeaderText = "Custom";
			this.colNote.Name = "Note";
			this.colNote.HeaderText = "Note";
			this.items.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.colIn, this.colOut, this.colCustom, this.colNote });
			this.items.Dock = System.Windows.Forms.DockStyle.Fill;
			this.items.Name = "items";
			this.items.TabIndex = 0;
			this.defaultLabel.AutoSize = true;
			this.defaultLabel.Location = new System.Drawing.Point(0, 14);
			this.defaultLabel.Name = "defaultLabel";
			this.defaultLabel.Text = "Default";
			this.defaultText.Location = new System.Drawing.Point(50, 11);
			this.defaultText.Name = "defaultText";
			this.defaultText.Size = new System.Drawing.Size(250, 20);
			this.defaultText.TabIndex = 1;
			this.ok.Location = new System.Drawing.Point(340, 10);
			this.ok.Name = "ok";
			this.ok.Size = new System.Drawing.Size(75, 23);
			this.ok.TabIndex = 2;
			this.ok.Text = "OK";
			this.ok.Click += new System.EventHandler(this.ok_Click);
			this.cancel.Location = new System.Drawing.Point(420, 10);
			this.cancel.Name = "cancel";
			this.cancel.Size = new System.Drawing.Size(75, 23);
			this.cancel.TabIndex = 3;
			this.cancel.Text = "Cancel";
			this.cancel.Click += new System.EventHandler(this.cancel_Click);
			this.bottom.Controls.Add(this.defaultLabel);
			this.bottom.Controls.Add(this.defaultText);
			this.bottom.Controls.Add(this.ok);
			this.bottom.Controls.Add(this.cancel);
			this.bottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.bottom.Name = "bottom";
			this.bottom.Size = new System.Drawing.Size(500, 40);
			// 
			// QuickTranslation
			// 
			this.Controls.Add(this.items);
			this.Controls.Add(this.bottom);
			this.Name = "QuickTranslation";
			this.Size = new System.Drawing.Size(520, 395);
			this.bottom.ResumeLayout(false);
			this.bottom.PerformLayout();
			this.ResumeLayout(false);
    }

		/// <summary>
		/// Shows the translation named after ToEdit's left side, e.g. "Dst.Customer.Name", and
		/// makes this panel's buttons Owner's accept and cancel buttons.
		/// </summary>
		public void SetupEdit(Form Owner, xlgMapTableColumn ToEdit)
		{
			owner = Owner;
			column = ToEdit;
			// The translation is fetched or created under the column's left-side name, such as
			// L.Left.Name in the tests; a new one joins the map only when OK is pressed.
			translation = ToEdit.Parent.Parent.GetTranslation(ToEdit.Parent.ColumnLeftSide(xlgMap.Doc[ToEdit.Parent.Database], ToEdit));
			if (translation.Items != null)
				foreach (xlgMapTranslationItem item in translation.Items)
					items.Rows.Add(item.In, item.Out, item.Custom, item.Note);
			defaultText.Text = translation.Default;
			Owner.AcceptButton = ok;
			Owner.CancelButton = cancel;
		}

		private void ok_Click(object sender, EventArgs e)
		{
			translation.Items = new System.Collections.Generic.List<xlgMapTranslationItem>();
			foreach (DataGridViewRow row in items.Rows)
			{
				string key = row.Cells["In"].Value as string;
				// Rows with no In, including the grid's empty new-row line, are dropped;
				// translation[key] adds each kept row to the fresh list, in grid order.
				if (string.IsNullOrEmpty(key))
					continue;
				xlgMapTranslationItem item = translation[key];
				item.Out = row.Cells["Out"].Value as string;
				item.Custom = row.Cells["Custom"].Value as string;
				item.Note = row.Cells["Note"].Value as string;
			}
			translation.Default = defaultText.Text;
			translation.Switch = column.RightSide;
			translation.Returns = column.LeftSideColumn.CSharpVariableType;
			xlgMap map = column.Parent.Parent;
			// Only a translation not already in the map is added, so editing an existing one does
			// not duplicate it.
			if (map.FindTranslation(translation.Name) == null)
				map.Translations.Add(translation);
			Result = DialogResult.OK;
			owner.Close();
		}

		private void cancel_Click(object sender, EventArgs e)
		{
			Result = DialogResult.Cancel;
			owner.Close();
		}
    }
}
