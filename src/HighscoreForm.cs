using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.IO;

namespace Rubix_Matrix
{
	/// <summary>
	/// Keeps the ten best scores of games with a time limit and of games without (WOT), highest
	/// first, and shows both lists.
	/// </summary>
	public class HighscoreForm : System.Windows.Forms.Form
	{
		private const string fileName = "\\Program Files\\Rubix Matrix\\highscores.dat";
		// Each list holds HighscoreEntry items, highest score first.
		private static ArrayList highscores = new ArrayList();
		private static ArrayList highscoresWOT = new ArrayList();

		private System.Windows.Forms.Label lblTiming;
		private System.Windows.Forms.ListView lvTiming;
		private System.Windows.Forms.Label lblNoTiming;
		private System.Windows.Forms.ListView lvNoTiming;
		private System.Windows.Forms.Button btnOK;

		private class HighscoreEntry
		{
			public string name;
			public int score;
		}

		public HighscoreForm()
		{
			InitializeComponent();
			fillList(lvTiming, highscores);
			fillList(lvNoTiming, highscoresWOT);
		}

		private void InitializeComponent()
		{
			this.lblTiming = new System.Windows.Forms.Label();
			this.lvTiming = new System.Windows.Forms.ListView();
			this.lblNoTiming = new System.Windows.Forms.Label();
			this.lvNoTiming = new System.Windows.Forms.ListView();
			this.btnOK = new System.Windows.Forms.Button();
			// 
			// lblTiming
			// 
			this.lblTiming.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
			this.lblTiming.Location = new System.Drawing.Point(8, 4);
			this.lblTiming.Size = new System.Drawing.Size(224, 16);
			this.lblTiming.Text = "With time limit";
			// 
			// lvTiming
			// 
			this.lvTiming.Columns.Add("#", 24, System.Windows.Forms.HorizontalAlignment.Right);
			this.lvTiming.Columns.Add("Name", 124, System.Windows.Forms.HorizontalAlignment.Left);
			this.lvTiming.Columns.Add("Score", 56, System.Windows.Forms.HorizontalAlignment.Right);
			this.lvTiming.FullRowSelect = true;
			this.lvTiming.Location = new System.Drawing.Point(8, 20);
			this.lvTiming.Size = new System.Drawing.Size(224, 100);
			this.lvTiming.View = System.Windows.Forms.View.Details;
			// 
			// lblNoTiming
			// 
			this.lblNoTiming.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
			this.lblNoTiming.Location = new System.Drawing.Point(8, 124);
			this.lblNoTiming.Size = new System.Drawing.Size(224, 16);
			this.lblNoTiming.Text = "Without time limit";
			// 
			// lvNoTiming
			// 
			this.lvNoTiming.Columns.Add("#", 24, System.Windows.Forms.HorizontalAlignment.Right);
			this.lvNoTiming.Columns.Add("Name", 124, System.Windows.Forms.HorizontalAlignment.Left);
			this.lvNoTiming.Columns.Add("Score", 56, System.Windows.Forms.HorizontalAlignment.Right);
			this.lvNoTiming.FullRowSelect = true;
			this.lvNoTiming.Location = new System.Drawing.Point(8, 140);
			this.lvNoTiming.Size = new System.Drawing.Size(224, 100);
			this.lvNoTiming.View = System.Windows.Forms.View.Details;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(84, 246);
			this.btnOK.Size = new System.Drawing.Size(72, 22);
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// HighscoreForm
			// 
			this.ClientSize = new System.Drawing.Size(240, 272);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lvNoTiming);
			this.Controls.Add(this.lblNoTiming);
			this.Controls.Add(this.lvTiming);
			this.Controls.Add(this.lblTiming);
			this.Text = "Highscores";
		}

		#region Showing the lists
		private void fillList(ListView view, ArrayList list)
		{
			for(int i = 0; i < list.Count; i++)
			{
				HighscoreEntry entry = (HighscoreEntry) list[i];
				view.Items.Add(new ListViewItem(new string[] { (i+1).ToString(), entry.name, entry.score.ToString() }));
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		#endregion

		#region Rules of the lists
		public static bool isHighscore(int score)
		{
			return isHighscore(highscores, score);
		}

		public static bool isHighscoreWOT(int score)
		{
			return isHighscore(highscoresWOT, score);
		}

		public static void insertHighscore(int score, string name)
		{
			insertHighscore(highscores, score, name);
			saveHighscores();
		}

		public static void insertHighscoreWOT(int score, string name)
		{
			insertHighscore(highscoresWOT, score, name);
			saveHighscores();
		}

		public static void clearHighscores()
		{
			highscores.Clear();
			highscoresWOT.Clear();
			saveHighscores();
		}

		/// <summary>
		/// A score above 0 enters a list that has fewer than ten entries or beats its lowest.
		/// </summary>
		private static bool isHighscore(ArrayList list, int score)
		{
			if(score <= 0)
			{
				return false;
			}
			return list.Count < 10 || score > ((HighscoreEntry) list[list.Count-1]).score;
		}

		/// <summary>
		/// Puts the entry below those with an equal or higher score; an eleventh entry falls off.
		/// </summary>
		private static void insertHighscore(ArrayList list, int score, string name)
		{
			int i = 0;
			while(i < list.Count && ((HighscoreEntry) list[i]).score >= score)
			{
				i++;
			}
			HighscoreEntry entry = new HighscoreEntry();
			entry.name = name;
			entry.score = score;
			list.Insert(i, entry);
			if(list.Count > 10)
			{
				list.RemoveAt(10);
			}
		}
		#endregion

		#region Reading and saving
		/// <summary>
		/// File layout, one value per line: the number of timed entries, then name and score of
		/// each, then the same for the list without time limit. A missing or unreadable file gives
		/// empty lists.
		/// </summary>
		public static void readHighscores()
		{
			highscores.Clear();
			highscoresWOT.Clear();
			if(!File.Exists(fileName))
			{
				return;
			}
			StreamReader input = null;
			try
			{
				input = new StreamReader(fileName);
				readList(input, highscores);
				readList(input, highscoresWOT);
			}
			catch(Exception)
			{
				highscores.Clear();
				highscoresWOT.Clear();
			}
			finally
			{
				if(input != null)
				{
					input.Close();
				}
			}
		}

		private static void readList(StreamReader input, ArrayList list)
		{
			int count = int.Parse(input.ReadLine());
			for(int i = 0; i < count; i++)
			{
				string name = input.ReadLine();
				insertHighscore(list, int.Parse(input.ReadLine()), name);
			}
		}

		/// <summary>
		/// The demo's high scores are not saved.
		/// </summary>
		private static void saveHighscores()
		{
			if(Version.version() == "demo")
			{
				return;
			}
			StreamWriter output = null;
			try
			{
				output = new StreamWriter(fileName);
				writeList(output, highscores);
				writeList(output, highscoresWOT);
				output.Flush();
			}
			catch(Exception)
			{
				// Closing flushes what is left, which fails again on a full store; it still releases the file.
				if(output != null)
				{
					try
					{
						output.Close();
					}
					catch(Exception)
					{
					}
				}
				MessageBox.Show("Highscores could not be saved", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			}
			finally
			{
				if(output != null)
				{
					output.Close();
				}
			}
		}

		private static void writeList(StreamWriter output, ArrayList list)
		{
			output.WriteLine(list.Count.ToString());
			foreach(HighscoreEntry entry in list)
			{
				output.WriteLine(entry.name);
				output.WriteLine(entry.score.ToString());
			}
		}
		#endregion
	}
}
