/*
 * Shows a name prompt whose text box takes at most 20 characters; Enter or OK closes it, and the
 * Closing handler copies the text into name.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Rubix_Matrix
{
	/// <summary>
	/// Asks for the player's name after a new high score. When it closes, name holds what was
	/// typed.
	/// </summary>
	public class NewHighscoreForm : System.Windows.Forms.Form
	{
		public string name = "";

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Button btnOK;

		public NewHighscoreForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Size = new System.Drawing.Size(208, 32);
			this.label1.Text = "New highscore!\nPlease enter your name:";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(8, 44);
			this.txtName.MaxLength = 20;
			this.txtName.Size = new System.Drawing.Size(208, 20);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(76, 72);
			this.btnOK.Size = new System.Drawing.Size(72, 22);
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// NewHighscoreForm
			// 
			this.AcceptButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(224, 102);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.label1);
			this.Text = "Highscore";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.NewHighscoreForm_Closing);
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Copying here rather than in btnOK_Click also sets name when the form is closed another
		/// way.
		/// </summary>
		private void NewHighscoreForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			name = txtName.Text;
		}
	}
}
