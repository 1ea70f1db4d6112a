/*
 * Builds a fixed-size window whose multiline text box holds the rules written in
 * InitializeComponent, with an OK button that closes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Rubix_Matrix
{
	/// <summary>
	/// Tells how to play, in a read-only, scrolling text.
	/// </summary>
	public class HelpForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox txtHelp;
		private System.Windows.Forms.Button btnOK;

		public HelpForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Positions are absolute pixels inside a 240 by 272 client area.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtHelp = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			// 
			// txtHelp
			// 
			this.txtHelp.Location = new System.Drawing.Point(4, 4);
			this.txtHelp.Multiline = true;
			this.txtHelp.ReadOnly = true;
			this.txtHelp.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtHelp.Size = new System.Drawing.Size(232, 236);
			this.txtHelp.Text = "Goal\r\nShift the coloured tiles until every row, or every column, is one colour.\r\n\r\n"
				+ "Moves\r\nThe arrow buttons around the board shift one row or column by one tile. A tile pushed off one end comes back at the other.\r\n\r\n"
				+ "Games\r\nFile > New game with time limit: each level gives level x 22 seconds. When the time runs out, the game is over.\r\n"
				+ "File > New game without time limit: no clock.\r\n\r\n"
				+ "Score\r\nA solved level gives 100 points plus 5 for each second left. You get level + 11 moves without loss; the next move costs a point, and then every 10 moves another. Restarting a level costs 10 points.\r\n\r\n"
				+ "File menu\r\nSave game keeps the board, score, time, mode and level; Load saved game brings them back. Surrender ends the game and checks your score against the highscores.\r\n\r\n"
				+ "Demo\r\nThe demo plays the first five levels only and does not save highscores.";
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(84, 246);
			this.btnOK.Size = new System.Drawing.Size(72, 22);
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// HelpForm
			// 
			this.ClientSize = new System.Drawing.Size(240, 272);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.txtHelp);
			this.Text = "Help";
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
