/*
 * Runs a 6×6 sliding-tile puzzle on a fixed 240×272 form. Form1_Load builds an integer grid,
 * gArrayInt, and a matching grid of image buttons, plus six arrow buttons on each side. Each arrow
 * click rotates one row or column of both grids by one cell, and levelCompleted then checks
 * whether every row or every column holds a single colour. randomizeGameButtons fills a solved
 * board and scrambles it with level+2 random shifts, and nextLevel awards points and calls it
 * again. In timed games a one-second timer counts down and ends the game at zero, and gameRunning
 * decides both whether arrow clicks act and which File items are offered.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using OpenNETCF.Windows.Forms;

namespace Rubix_Matrix
{
	public class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Current level number, 0 until randomizeGameButtons first pre-increments it; it also sets
		/// the scramble length level+2 and the time limit level*22.
		/// </summary>
		private int level = 0;
		private int score = 0;
		/// <summary>
		/// Seconds left in a timed level; timer1_Tick counts it down and nextLevel multiplies it by
		/// 5 as a bonus. It stays 0 in untimed games.
		/// </summary>
		private int time = 0;
      /// <summary>
      /// Set by randomizeGameButtons and by loading, cleared by gameOver and surrender; while
      /// false, arrow clicks are ignored and Save, Surrender and Restart are greyed out.
      /// </summary>
      private bool gameRunning = false;
		/// <summary>
		/// Selects timed or untimed play: it decides whether timer1 runs and which high-score list
		/// surrender uses, and it is saved and loaded with the game.
		/// </summary>
		private bool timing = true;
		/// <summary>
		/// Arrow clicks counted toward the move penalty; nextLevel and both new-game handlers reset
		/// it to 0.
		/// </summary>
		private int moves = 0;
		/// <summary>
		/// 6×6 colour indices indexed [row][column]; each value N also names the resource pic.N.png
		/// shown on the matching button, so the two grids must always change together.
		/// </summary>
		private int[][] gArrayInt;
		/// <summary>
		/// True only during the restart call to randomizeGameButtons, so the level is kept instead
		/// of advanced.
		/// </summary>
		private bool levelRestarting = false;

		private System.Windows.Forms.PictureBox pictureBox1;

		private System.Windows.Forms.MenuItem mnuFile;
 		private System.Windows.Forms.MenuItem mnuFileExit;
		private System.Windows.Forms.MainMenu mainMenu1;
		/// <summary>
		/// Buttons mirroring gArrayInt cell for cell in the same [row][column] order; they are
		/// disabled and only display images, since input comes from the arrow buttons.
		/// </summary>
		private ButtonEx[][] gArrayBtn;
		/// <summary>
		/// One arrow per column (up/down) or row (left/right); the click handlers find the index by
		/// comparing sender against these arrays.
		/// </summary>
		private ButtonEx[] upButtons;
		private ButtonEx[] downButtons;
		private ButtonEx[] leftButtons;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.MenuItem mnuFileNew;
      private ButtonEx[] rightButtons;
		/// <summary>
		/// Random source for the scramble, created in Form1_Load, so randomizeGameButtons cannot
		/// run before Load finishes.
		/// </summary>
		private System.Random r;
		private System.Windows.Forms.Label lblLevel;
		private System.Windows.Forms.Label lblTime;
		private System.Windows.Forms.Label lblScore;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem mnuHighscore;
		private System.Windows.Forms.MenuItem mnuHelp;
		private System.Windows.Forms.MenuItem mnuHelpAbout;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem mnuHelpHelp;
		private System.Windows.Forms.MenuItem mnuHighscoreShow;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem mnuHighscoreClear;
		private System.Windows.Forms.MenuItem mnuFileNewNoTiming;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem mnuFileSurrender;
      private System.Windows.Forms.MenuItem mnuFileSave;
      private System.Windows.Forms.MenuItem mnuFileLoad;
      private System.Windows.Forms.MenuItem menuItem7;
      private System.Windows.Forms.MenuItem menuItem3;
      private System.Windows.Forms.MenuItem mnuFileRestartLevel;

      public Form1()
		{
        InitializeComponent();
      }

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>

      protected override void Dispose( bool disposing )
      {
			
         base.Dispose( disposing );
      }

      /// <summary>
      /// The three top-level menus are created disabled; Form1_Load enables them once the grids
      /// their handlers index exist.
      /// </summary>
      private void InitializeComponent()
      {
         System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.mnuFile = new System.Windows.Forms.MenuItem();
			this.mnuFileExit = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.mnuFileLoad = new System.Windows.Forms.MenuItem();
			this.mnuFileSave = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.mnuFileSurrender = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.mnuFileRestartLevel = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.mnuFileNew = new System.Windows.Forms.MenuItem();
			this.mnuFileNewNoTiming = new System.Windows.Forms.MenuItem();
			this.mnuHighscore = new System.Windows.Forms.MenuItem();
			this.mnuHighscoreClear = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.mnuHighscoreShow = new System.Windows.Forms.MenuItem();
			this.mnuHelp = new System.Windows.Forms.MenuItem();
			this.mnuHelpAbout = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.mnuHelpHelp = new System.Windows.Forms.MenuItem();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.lblLevel = new System.Windows.Forms.Label();
			this.lblTime = new System.Windows.Forms.Label();
			this.lblScore = new System.Windows.Forms.Label();
			this.timer1 = new System.Windows.Forms.Timer();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.mnuFile);
			this.mainMenu1.MenuItems.Add(this.mnuHighscore);
			this.mainMenu1.MenuItems.Add(this.mnuHelp);
			// 
			// mnuFile
			// 
			this.mnuFile.Enabled = false;
			this.mnuFile.MenuItems.Add(this.mnuFileExit);
			this.mnuFile.MenuItems.Add(this.menuItem7);
			this.mnuFile.MenuItems.Add(this.mnuFileLoad);
			this.mnuFile.MenuItems.Add(this.mnuFileSave);
			this.mnuFile.MenuItems.Add(this.menuItem1);
			this.mnuFile.MenuItems.Add(this.mnuFileSurrender);
			this.mnuFile.MenuItems.Add(this.menuItem2);
			this.mnuFile.MenuItems.Add(this.mnuFileRestartLevel);
			this.mnuFile.MenuItems.Add(this.menuItem3);
			this.mnuFile.MenuItems.Add(this.mnuFileNew);
			this.mnuFile.MenuItems.Add(this.mnuFileNewNoTiming);
			this.mnuFile.Text = "File";
			this.mnuFile.Popup += new System.EventHandler(this.mnuFile_Popup);
			// 
			// mnuFileExit
			// 
			this.mnuFileExit.Text = "Exit";
			this.mnuFileExit.Click += new System.EventHandler(this.mnuFileExit_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Text = "-";
			// 
			// mnuFileLoad
			// 
			this.mnuFileLoad.Text = "Load saved game";
			this.mnuFileLoad.Click += new System.EventHandler(this.mnuFileLoad_Click);
			// 
			// mnuFileSave
			// 
			this.mnuFileSave.Text = "Save game";
			this.mnuFileSave.Click += new System.EventHandler(this.mnuFileSave_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "-";
			// 
			// mnuFileSurrender
			// 
			this.mnuFileSurrender.Text = "Surrender";
			this.mnuFileSurrender.Click += new System.EventHandler(this.mnuFileSurrender_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Text = "-";
			// 
			// mnuFileRestartLevel
			// 
			this.mnuFileRestartLevel.Text = "Restart level";
			this.mnuFileRestartLevel.Click += new System.EventHandler(this.mnuFileRestartLevel_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Text = "-";
			// 
			// mnuFileNew
			// 
			this.mnuFileNew.Text = "New game with time limit";
			this.mnuFileNew.Click += new System.EventHandler(this.mnuFileNew_Click);
			// 
			// mnuFileNewNoTiming
			// 
			this.mnuFileNewNoTiming.Text = "New game without time limit";
			this.mnuFileNewNoTiming.Click += new System.EventHandler(this.mnuFileNewNoTiming_Click);
			// 
			// mnuHighscore
			// 
			this.mnuHighscore.Enabled = false;
			this.mnuHighscore.MenuItems.Add(this.mnuHighscoreClear);
			this.mnuHighscore.MenuItems.Add(this.menuItem4);
			this.mnuHighscore.MenuItems.Add(this.mnuHighscoreShow);
			this.mnuHighscore.Text = "Highscore";
			// 
			// mnuHighscoreClear
			// 
			this.mnuHighscoreClear.Text = "Clear highscores...";
			this.mnuHighscoreClear.Click += new System.EventHandler(this.mnuHighscoreClear_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Text = "-";
			// 
			// mnuHighscoreShow
			// 
			this.mnuHighscoreShow.Text = "Show highscores...";
			this.mnuHighscoreShow.Click += new System.EventHandler(this.mnuHighscoreShow_Click);
			// 
			// mnuHelp
			// 
			this.mnuHelp.Enabled = false;
			this.mnuHelp.MenuItems.Add(this.mnuHelpAbout);
			this.mnuHelp.MenuItems.Add(this.menuItem5);
			this.mnuHelp.MenuItems.Add(this.mnuHelpHelp);
			this.mnuHelp.Text = "Help";
			// 
			// mnuHelpAbout
			// 
			this.mnuHelpAbout.Text = "About...";
			this.mnuHelpAbout.Click += new System.EventHandler(this.mnuHelpAbout_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Text = "-";
			// 
			// mnuHelpHelp
			// 
			this.mnuHelpHelp.Text = "Help...";
			this.mnuHelpHelp.Click += new System.EventHandler(this.mnuHelpHelp_Click);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Size = new System.Drawing.Size(240, 272);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold);
			this.label1.Location = new System.Drawing.Point(32, 109);
			this.label1.Size = new System.Drawing.Size(176, 24);
			this.label1.Text = "Please wait...";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lblLevel
			// 
			this.lblLevel.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold);
			this.lblLevel.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(126)), ((System.Byte)(129)), ((System.Byte)(172)));
			this.lblLevel.Location = new System.Drawing.Point(48, 244);
			this.lblLevel.Size = new System.Drawing.Size(40, 16);
			this.lblLevel.Text = "0";
			// 
			// lblTime
			// 
			this.lblTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold);
			this.lblTime.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(126)), ((System.Byte)(129)), ((System.Byte)(172)));
			this.lblTime.Location = new System.Drawing.Point(144, 236);
			this.lblTime.Size = new System.Drawing.Size(88, 16);
			this.lblTime.Text = "0";
			// 
			// lblScore
			// 
			this.lblScore.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold);
			this.lblScore.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(126)), ((System.Byte)(129)), ((System.Byte)(172)));
			this.lblScore.Location = new System.Drawing.Point(144, 252);
			this.lblScore.Size = new System.Drawing.Size(88, 16);
			this.lblScore.Text = "0";
			// 
			// timer1
			// 
			this.timer1.Interval = 1000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// Form1
			// 
			this.ClientSize = new System.Drawing.Size(240, 272);
			this.Controls.Add(this.lblScore);
			this.Controls.Add(this.lblTime);
			this.Controls.Add(this.lblLevel);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.pictureBox1);
			this.Menu = this.mainMenu1;
			this.Text = "Rubix Matrix";
			this.Load += new System.EventHandler(this.Form1_Load);

      }

      #region Main


      static void Main() 
		{
			Application.Run(new Form1());
		}


      #endregion

      #region Form1_Load

      private void mnuFileExit_Click(object sender, System.EventArgs e)
		{
			Application.Exit();
		}

		/// <summary>
		/// Builds everything the handlers index: the int grid, the high-score data, 24 arrow
		/// buttons and 36 hidden cell buttons. The DoEvents calls between steps let pending paint
		/// messages run, so the "Please wait..." label shows while controls load; the label is
		/// hidden once they exist.
		/// </summary>
		private void Form1_Load(object sender, System.EventArgs e)
		{
			gArrayInt = new int[6][];
			for(int i = 0; i < 6; i++)
			{
				gArrayInt[i] = new int[6];
			}
			HighscoreForm.readHighscores();
			Application.DoEvents();
			createUpButtons();
			Application.DoEvents();
			createLeftButtons();
			Application.DoEvents();
			createDownButtons();
			Application.DoEvents();
			createRightButtons();
			Application.DoEvents();
			createGameButtons();
			Application.DoEvents();
			label1.Visible = false;
			// Casting Ticks to int keeps only its low 32 bits, which still differ between starts.
			r = new Random((int)DateTime.Now.Ticks);
			if(Version.version() == "demo")
			{
				MessageBox.Show("This is the demo version of Rubix Matrix.\n\nYour high scores will not be saved and you can only play the first five levels.",
					"DEMO", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			}
			// Enabled last, because every menu handler relies on the arrays and r built above.
			mnuFile.Enabled = true;
			mnuHighscore.Enabled = true;
			mnuHelp.Enabled = true;
		}
		#endregion
		#region Creation of buttons
		/// <summary>
		/// Places six 23×20 up arrows above the grid. x = 28+i*32 centres each on a 32-pixel column
		/// starting at 24; for example, column 2 sits at x 92, over the cell spanning 88 to 120.
		/// </summary>
		private void createUpButtons()
		{
			upButtons = new ButtonEx[6];
			for(int i = 0; i < 6; i++)
			{
				upButtons[i] = new ButtonEx();
				upButtons[i].Location = new System.Drawing.Point(28+i*32, 3);
				upButtons[i].Size = new System.Drawing.Size(23, 20);
				upButtons[i].Text = "";
				upButtons[i].BorderStyle = BorderStyle.None ;
				upButtons[i].Image =  new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("Rubix_Matrix.pic.btnUp.png"));
				this.Controls.Add(upButtons[i]);
				upButtons[i].BringToFront();
				upButtons[i].Click += new System.EventHandler(this.up_Click);

			}
		}

		private void createLeftButtons()
		{
			leftButtons = new ButtonEx[6];
			for(int i = 0; i < 6; i++)
			{
				leftButtons[i] = new ButtonEx();
				leftButtons[i].Location = new System.Drawing.Point(3, 29+i*32);
				leftButtons[i].Size = new System.Drawing.Size(20, 23);
				leftButtons[i].Text = "";
				leftButtons[i].BorderStyle = BorderStyle.None ;
				leftButtons[i].Image =  new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("Rubix_Matrix.pic.btnLeft.png"));
				this.Controls.Add(leftButtons[i]);
				leftButtons[i].BringToFront();
				leftButtons[i].Click += new System.EventHandler(this.left_Click);
			}
		}

		/// <summary>
		/// y 217 puts these just below the grid, whose last row ends at 24+6*32 = 216.
		/// </summary>
		private void createDownButtons()
		{
			downButtons = new ButtonEx[6];
			for(int i = 0; i < 6; i++)
			{
				downButtons[i] = new ButtonEx();
				downButtons[i].Location = new System.Drawing.Point(28+i*32, 217);
				downButtons[i].Size = new System.Drawing.Size(23, 20);
				downButtons[i].Text = "";
				downButtons[i].BorderStyle = BorderStyle.None ;
				downButtons[i].Image =  new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("Rubix_Matrix.pic.btnDown.png"));
				this.Controls.Add(downButtons[i]);
				downButtons[i].BringToFront();
				downButtons[i].Click += new System.EventHandler(this.down_Click);
			}
		}
		

      /// <summary>
      /// x 217 puts these just right of the last column, which ends at 216.
      /// </summary>
      private void createRightButtons()
		{
			rightButtons = new ButtonEx[6];
			for(int i = 0; i < 6; i++)
			{
				rightButtons[i] = new ButtonEx();
				rightButtons[i].Location = new System.Drawing.Point(217, 29+i*32);
				rightButtons[i].Size = new System.Drawing.Size(20, 23);
				rightButtons[i].Text = "";
				rightButtons[i].BorderStyle = BorderStyle.None ;
				rightButtons[i].Image =  new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("Rubix_Matrix.pic.btnRight.png"));
				this.Controls.Add(rightButtons[i]);
				rightButtons[i].BringToFront();
				rightButtons[i].Click += new System.EventHandler(this.right_Click);
			}
		}

		/// <summary>
		/// Cells are placed at x = 24+j*32, y = 24+i*32, so j is the column and i the row, matching
		/// gArrayInt. They start hidden, showing pic.0.png; new games and loading make them
		/// visible.
		/// </summary>
		private void createGameButtons()
		{
			gArrayBtn = new ButtonEx[6][];
			for(int i = 0; i < 6; i++)
			{
				gArrayBtn[i] = new ButtonEx[6];
			}
			for(int i = 0; i < 6; i++)
			{
				for(int j = 0; j < 6; j++)
				{
					gArrayBtn[i][j] = new ButtonEx();
					gArrayBtn[i][j].Visible = false;
					gArrayBtn[i][j].Location = new System.Drawing.Point(24+j*32, 24+i*32);
					gArrayBtn[i][j].Size = new System.Drawing.Size(32, 32);
					gArrayBtn[i][j].Text = "";
					gArrayBtn[i][j].BorderStyle = BorderStyle.None ;
					gArrayBtn[i][j].Image =  new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("Rubix_Matrix.pic.0.png"));
					this.Controls.Add(gArrayBtn[i][j]);
					gArrayBtn[i][j].BringToFront();
					gArrayBtn[i][j].Enabled = false;
				}
			}
		}
		#endregion
		#region Clicks
		/// <summary>
		/// Rotates one column up by one: each cell takes the value and image of the cell below, and
		/// the top wraps to the bottom. Image references move with the ints so display and logic
		/// stay in step; a solved board then advances the level.
		/// </summary>
		private void up_Click(object sender, System.EventArgs e)
		{
         if(gameRunning == false)
			{
				return;
			}
			// Move penalty: once moves exceeds level+11, one point is taken and moves falls back
			// to level+2, so later penalties come every 10 clicks. At level 3 the 15th click costs
			// a point, then the 25th, the 35th, and so on.
			moves++;
			if(moves > level+11)
			{		
				moves = level+2;
				score--;
				lblScore.Text = score.ToString();
			}
			int col = -1;
			for(int i = 0; i < 6; i++)
			{
				if(sender == upButtons[i])
				{
					col = i;
					break;
				}
			}
			if(col == -1)
			{
				MessageBox.Show("Error: col = -1");
			}
			else
			{
				Image tmp = gArrayBtn[0][col].Image;
				int tmpI = gArrayInt[0][col];
				for(int i = 0; i < 5; i++)
				{
					gArrayBtn[i][col].Image = gArrayBtn[i+1][col].Image;
					gArrayInt[i][col] = gArrayInt[i+1][col];
				}
				gArrayBtn[5][col].Image = tmp;
				gArrayInt[5][col] = tmpI;
			}
			if(levelCompleted())
			{
				nextLevel();
			}
		}
		/// <summary>
		/// Mirror of up_Click, moving the column down. The loop runs from the bottom so each cell
		/// is read before it is overwritten, and the saved bottom value wraps to the top.
		/// </summary>
		private void down_Click(object sender, System.EventArgs e)
		{
         if(gameRunning == false)
			{
				return;
			}
			moves++;
			if(moves > level+11)
			{		
				moves = level+2;
				score--;
				lblScore.Text = score.ToString();
			}
			int col = -1;
			for(int i = 0; i < 6; i++)
			{
					if(sender == downButtons[i])
				{
					col = i;
					break;
				}
			}
			if(col == -1)
			{
				MessageBox.Show("Error: col = -1");
			}
			else
			{
				Image tmp = gArrayBtn[5][col].Image;
				int tmpI = gArrayInt[5][col];
				for(int i = 5; i > 0; i--)
				{
					gArrayBtn[i][col].Image = gArrayBtn[i-1][col].Image;
					gArrayInt[i][col] = gArrayInt[i-1][col];
				}
				gArrayBtn[0][col].Image = tmp;
				gArrayInt[0][col] = tmpI;
			}
			if(levelCompleted())
			{
				nextLevel();
			}
		}
		/// <summary>
		/// Rotates a row right; iterating from the right end reads each source before overwriting
		/// it, and the saved last cell wraps to column 0.
		/// </summary>
		private void right_Click(object sender, System.EventArgs e)
		{
         if(gameRunning == false)
			{
				return;
			}
			moves++;
			if(moves > level+11)
			{		
				moves = level+2;
				score--;
				lblScore.Text = score.ToString();
			}
			int row = -1;
			for(int i = 0; i < 6; i++)
			{
				if(sender == rightButtons[i])
				{
					row = i;
					break;
				}
			}
			if(row == -1)
			{
				MessageBox.Show("Error: row = -1");
			}
			else
			{
				Image tmp = gArrayBtn[row][5].Image;
				int tmpI = gArrayInt[row][5];
				for(int i = 5; i > 0; i--)
				{
					gArrayBtn[row][i].Image = gArrayBtn[row][i-1].Image;
					gArrayInt[row][i] = gArrayInt[row][i-1];
				}
				gArrayBtn[row][0].Image = tmp;
				gArrayInt[row][0] = tmpI;
			}
			if(levelCompleted())
			{
				nextLevel();
			}
		}

		/// <summary>
		/// Rotates a row left, with column 0 saved first and wrapped to column 5.
		/// </summary>
		private void left_Click(object sender, System.EventArgs e)
		{
         if(gameRunning == false)
			{
				return;
			}
			moves++;
			if(moves > level+11)
			{		
				moves = level+2;
				score--;
				lblScore.Text = score.ToString();
			}
			int row = -1;
			for(int i = 0; i < 6; i++)
			{
				if(sender == leftButtons[i])
				{
					row = i;
					break;
				}
			}
			if(row == -1)
			{
				MessageBox.Show("Error: row = -1");
			}
			else
			{
				Image tmp = gArrayBtn[row][0].Image;
				int tmpI = gArrayInt[row][0];
				for(int i = 0; i < 5; i++)
				{
					gArrayBtn[row][i].Image = gArrayBtn[row][i+1].Image;
					gArrayInt[row][i] = gArrayInt[row][i+1];
				}
				gArrayBtn[row][5].Image = tmp;
				gArrayInt[row][5] = tmpI;
			}
			if(levelCompleted())
			{
				nextLevel();
			}
		}


		#endregion
		#region Levels
		/// <summary>
		/// Scores the finished level and starts the next: 100 points plus 5 per second left, so 30
		/// seconds remaining gives 250. The timer stops first so no tick lands while the message
		/// box waits; in untimed games time is 0 and only 100 is awarded.
		/// </summary>
		private void nextLevel()
		{
			moves = 0;
			timer1.Enabled = false;
			int timeBonus = time*5;
			// In demo mode, finishing level 5 or beyond adds the points and then ends the game
			// through the surrender handler, which picks the high-score list by timing.
			if(Version.version() == "demo" && level >= 5)
			{
				score += 100 + timeBonus;
				lblScore.Text = score.ToString();
				Application.DoEvents();
				MessageBox.Show("You have completed the five levels available in the demo version.",
					"DEMO", MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
				mnuFileSurrender_Click(mnuFileSurrender, new System.EventArgs());
				return;
			}
			MessageBox.Show("Level " + level.ToString() + " completed.\nTime bonus: " + timeBonus.ToString()
				+ "\n\nGet ready for level " + (level+1).ToString(), "Level completed", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			score += 100 + timeBonus;
			lblScore.Text = score.ToString();
			Application.DoEvents();
			// randomizeGameButtons advances level and restarts the timer for timed games.
			randomizeGameButtons();
		}
		#endregion
		#region LevelCompleted
		/// <summary>
		/// The board is solved when all six rows are each uniform, or all six columns are. Either
		/// counts, because the scramble may start from a row-coloured or a column-coloured board.
		/// </summary>
		private bool levelCompleted()
		{
			bool[] rows = new bool[6];
			bool[] cols = new bool[6];
			for(int i = 0; i < 6; i++)
			{
				rows[i] = false;
				if(gArrayInt[i][0] == gArrayInt[i][1] &&
					gArrayInt[i][1] == gArrayInt[i][2] &&
					gArrayInt[i][2] == gArrayInt[i][3] &&
					gArrayInt[i][3] == gArrayInt[i][4] &&
					gArrayInt[i][4] == gArrayInt[i][5]
					)
				{
					rows[i] = true;
				}
			}
			if(rows[0] == true && rows[1] == true && rows[2] == true && rows[3] == true && rows[4] == true && rows[5] == true)
			{
				return true;
			}
			for(int i = 0; i < 6; i++)
			{
				cols[i] = false;
				if(gArrayInt[0][i] == gArrayInt[1][i] &&
					gArrayInt[1][i] == gArrayInt[2][i] &&
					gArrayInt[2][i] == gArrayInt[3][i] &&
					gArrayInt[3][i] == gArrayInt[4][i] &&
					gArrayInt[4][i] == gArrayInt[5][i]
					)
				{
					cols[i] = true;
				}
			}
			if(cols[0] == true && cols[1] == true && cols[2] == true && cols[3] == true && cols[4] == true && cols[5] == true)
			{
				return true;
			}
			return false;
		}
		#endregion
		#region Randomize game buttons
		/// <summary>
		/// Builds a solved board and scrambles gArrayInt with level+2 applied shifts, so level 1
		/// gets 3 and level 5 gets 7. It then loads images for all 36 cells and restarts the timer
		/// for timed games. It sets gameRunning and, unless restarting, advances level.
		/// </summary>
		private void randomizeGameButtons()
		{
         gameRunning = true;
			// Lines already shifted, per direction. A shift never picks a line recorded in the
			// opposite direction's list, which would undo it; a shift along the other axis clears
			// both lists for this axis.
			ArrayList colsShiftedDown = new ArrayList();
			ArrayList colsShiftedUp = new ArrayList();
			ArrayList rowsShiftedLeft = new ArrayList();
			ArrayList rowsShiftedRight = new ArrayList();
			// A coin flip chooses row bands or column bands; in the column case, all six indices
			// go into both column lists, by the same reasoning as for rows.
			if(r.Next(0,2) == 0) {
				for(int i = 0; i < 6; i++)
					{
						for(int j = 0; j < 6; j++)
						{
							gArrayInt[i][j] = i;
						}
						// On a row-coloured board a sideways shift changes nothing, so all six
						// indices go into both row lists. That blocks sideways shifts until the
						// first vertical one clears the lists.
						rowsShiftedLeft.Add(i);
						rowsShiftedRight.Add(i);
					}}
			else{
				for(int i = 0; i < 6; i++)
				{
					for(int j = 0; j < 6; j++)
					{
						gArrayInt[j][i] = i;
					}
					colsShiftedDown.Add(i);
					colsShiftedUp.Add(i);
				}
			}
			if(levelRestarting == false)
			{
				lblLevel.Text = (++level).ToString();
			}
			int numberOfMoves = level + 2;
			if(timing == true)
			{
				// 22 seconds per level, e.g. 66 at level 3.
				time = level*22;
				lblTime.Text = time.ToString();
			}
			// When every line in the chosen direction is blocked, the bound is raised by one so
			// the attempt is not counted; only applied shifts use up the level+2 budget.
			for(int i = 0; i < numberOfMoves; i++)
			{
				if(r.Next(0,2) == 0)
				{
					if(r.Next(0,2) == 0)
					{
						if(colsShiftedDown.Count == 6)
						{
							numberOfMoves++;
						}
						else
						{
							// gArrayInt[j][col] moves the column up by one, with the top value
							// wrapping to the bottom.
							int col;
							// Redraws until the column is not in colsShiftedDown; that list has
							// fewer than six entries here, so a free column always exists.
							do
							{
								col = r.Next(0,6);
								if(col > 5)
								{
									col = 5;
								}
							} while(colsShiftedDown.IndexOf(col) > -1);
							int temp = gArrayInt[0][col];
							for(int j = 0; j < 5; j++)
							{
								gArrayInt[j][col] = gArrayInt[j+1][col];
							}
							gArrayInt[5][col] = temp;
							colsShiftedUp.Add(col);
							rowsShiftedRight.Clear();
							rowsShiftedLeft.Clear();
						}
					}
					else
					{
						if(colsShiftedUp.Count == 6)
						{
							numberOfMoves++;
						}
						else
						{
							int col;
							do
							{
								col = r.Next(0,6);
								if(col > 5)
								{
									col = 5;
								}
							} while(colsShiftedUp.IndexOf(col) > -1);
							int temp = gArrayInt[5][col];
							for(int j = 5; j > 0; j--)
							{
								gArrayInt[j][col] = gArrayInt[j-1][col];
							}
							gArrayInt[0][col] = temp;
							colsShiftedDown.Add(col);
							rowsShiftedRight.Clear();
							rowsShiftedLeft.Clear();
						}
					}
				}
				else
				{
					if(r.Next(0,2) == 0)
					{
						if(rowsShiftedRight.Count == 6)
						{
							numberOfMoves++;
						}
						else
						{
							int row;
							do
							{
								row = r.Next(0,6);
								if(row > 5)
								{
									row = 5;
								}
							} while(rowsShiftedRight.IndexOf(row) > -1);
							// gArrayInt[row][j] moves the row left by one, with the first value
							// wrapping to the end.
							int temp = gArrayInt[row][0];
							for(int j = 0; j < 5; j++)
							{
								gArrayInt[row][j] = gArrayInt[row][j+1];
							}
							gArrayInt[row][5] = temp;
							rowsShiftedLeft.Add(row);
							colsShiftedDown.Clear();
							colsShiftedUp.Clear();
						}
					}
					else
					{
						if(rowsShiftedLeft.Count == 6)
						{
							numberOfMoves++;
						}
						else
						{
							int row;
							do
							{
								row = r.Next(0,6);
								if(row > 5)
								{
									row = 5;
								}
							} while(rowsShiftedLeft.IndexOf(row) > -1);
							int temp = gArrayInt[row][5];
							for(int j = 5; j > 0; j--)
							{
								gArrayInt[row][j] = gArrayInt[row][j-1];
							}
							gArrayInt[row][0] = temp;
							rowsShiftedRight.Add(row);
							colsShiftedDown.Clear();
							colsShiftedUp.Clear();
						}
					}
				}
			}
			// Every cell image is rebuilt from pic.N.png, where N is the cell's value; the
			// scramble only permutes the values 0 to 5.
			for(int i = 0; i < 6; i++)
			{
				for(int j = 0; j < 6; j++)
				{
					gArrayBtn[i][j].Image =  new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("Rubix_Matrix.pic." + gArrayInt[i][j].ToString() + ".png"));
				}
			}
			Application.DoEvents();
			// The timer runs only in timed games; time was already set above.
			timer1.Enabled = timing;
		}
		#endregion
		#region showing buttons
		private void showGameButtons()
		{
			for(int i = 0; i < 6; i++)
			{
				for(int j = 0; j < 6; j++)
				{
					gArrayBtn[i][j].Visible = true;
				}
			}
		}
		#endregion
		#region new game timing
		/// <summary>
		/// Resets level, score, time and moves. timing is set before randomizeGameButtons because
		/// that call reads it for the time limit and timer; with level 0 the scramble starts level
		/// 1, and the cells are then made visible.
		/// </summary>
		private void mnuFileNew_Click(object sender, System.EventArgs e)
		{
			moves = 0;
			timer1.Enabled = false;
			timing = true;
			level = 0;
			lblLevel.Text = "0";
			score = 0;
			lblScore.Text = "0";
			time = 0;
			lblTime.Text = "0";
			Application.DoEvents();
			randomizeGameButtons();
			showGameButtons();
		}

     #endregion
		#region TIMER TICK
		/// <summary>
		/// Counts down once per second. The tick that finds time already 0 ends the game, so with 2
		/// seconds left, the ticks show 1, then 0, then game over.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
         if(time > 0){
				lblTime.Text = (--time).ToString();
				return;
			}
			timer1.Enabled = false;
			gameOver();
      }
		#endregion
		#region GameOver
		/// <summary>
		/// Called only from the timer tick, which runs only in timed games, so it checks and
		/// updates the timed high-score list. Clearing gameRunning stops arrow clicks and greys out
		/// the game actions in the File menu.
		/// </summary>
		private void gameOver()
		{
         gameRunning = false;
			if(HighscoreForm.isHighscore(score))
			{
				NewHighscoreForm frm = new NewHighscoreForm();			
				frm.ShowDialog();
				HighscoreForm.insertHighscore(score, frm.name);
				HighscoreForm form = new HighscoreForm();
				form.ShowDialog();
				if(Version.version() == "demo")
				{
					MessageBox.Show("This is the demo version of Rubix Matrix.\n\nYour high scores will not be saved when exiting.",
						"DEMO", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				}
			}
			else
			{
				MessageBox.Show("Game over...\n\nBetter luck next time.", "Rubix Matrix",
           MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
			}
		}
		#endregion
		#region About
		private void mnuHelpAbout_Click(object sender, System.EventArgs e)
		{
			string about = "Rubix Matrix 1.0\n\nCopyright (c) 2005 Sample Author\n\nMore info:\nwww.author-site.example/games\ngames@author-site.example";
			MessageBox.Show(about, "About Rubix Matrix");
		}
		#endregion
		#region Clean Highscore list
		private void mnuHighscoreClear_Click(object sender, System.EventArgs e)
		{
			if(MessageBox.Show("Really clear highscores?", "Confirm", MessageBoxButtons.YesNo,
				MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
			{
				HighscoreForm.clearHighscores();
			}
		}
		#endregion
		#region Show highscores
		private void mnuHighscoreShow_Click(object sender, System.EventArgs e)
		{
			HighscoreForm form = new HighscoreForm();
			form.ShowDialog();
		}
		#endregion
         
         #region New Game No Timing
      /// <summary>
      /// Same reset as a timed new game but with timing false, so randomizeGameButtons leaves time
      /// at 0 and the timer off; such a game ends only through the surrender handler.
      /// </summary>
      private void mnuFileNewNoTiming_Click(object sender, System.EventArgs e)
		{
			moves = 0;
			timer1.Enabled = false;
			timing = false;
			level = 0;
			lblLevel.Text = "0";
			score = 0;
			lblScore.Text = "0";
			time = 0;
			lblTime.Text = "0";
			Application.DoEvents();
			randomizeGameButtons();
			showGameButtons();
		}

      #endregion
		#region Surrender
		/// <summary>
		/// Ends the game and offers a high-score entry: timed games use the
		/// isHighscore/insertHighscore list, untimed ones the WOT list. The name comes from the
		/// NewHighscoreForm dialog before insertion, and the table is shown afterwards.
		/// </summary>
		private void mnuFileSurrender_Click(object sender, System.EventArgs e)
		{
			gameRunning = false;
			if(timing == true)
			{
				timer1.Enabled = false;
				if(HighscoreForm.isHighscore(score))
				{
					NewHighscoreForm frm = new NewHighscoreForm();			
					frm.ShowDialog();
					HighscoreForm.insertHighscore(score, frm.name);
					HighscoreForm form = new HighscoreForm();
					form.ShowDialog();
					if(Version.version() == "demo")
					{
						MessageBox.Show("This is the demo version of Rubix Matrix.\n\nYour high scores will not be saved when exiting.",
							"DEMO", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
					}
				}
				else
				{
					MessageBox.Show("Game over...\n\nBetter luck next time.", "Rubix Matrix",
						MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
				}
			}
			else
			{
				if(HighscoreForm.isHighscoreWOT(score))
				{
					NewHighscoreForm frm = new NewHighscoreForm();			
					frm.ShowDialog();
					HighscoreForm.insertHighscoreWOT(score, frm.name);
					HighscoreForm form = new HighscoreForm();
					form.ShowDialog();
					if(Version.version() == "demo")
					{
						MessageBox.Show("This is the demo version of Rubix Matrix.\n\nYour high scores will not be saved when exiting.",
							"DEMO", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
					}
				}
				else
				{
					MessageBox.Show("Game over...\n\nBetter luck next time.", "Rubix Matrix",
						MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
				}
			}


		}

		#endregion
		#region Help
		private void mnuHelpHelp_Click(object sender, System.EventArgs e)
		{
			HelpForm form = new HelpForm();
			form.ShowDialog();
		}
   
      #endregion
		
		/// <summary>
		/// Writes 40 lines: the 36 cell values row by row, then score, time, timing as True or
		/// False, and level; mnuFileLoad_Click reads them back in exactly this order.
		/// </summary>
		private void mnuFileSave_Click(object sender, System.EventArgs e)
		{
			bool wasTimerRunning = timer1.Enabled;
			StreamWriter output = null;
			try
			{
				output = new StreamWriter("\\Program Files\\Rubix Matrix\\savedgame.dat");
				for(int i = 0; i < 6; i++)
				{
					for(int j = 0; j < 6; j++)
					{
						output.WriteLine(gArrayInt[i][j].ToString());
					}
				}
				output.WriteLine(score.ToString());
				output.WriteLine(time.ToString());
				output.WriteLine(timing.ToString());
				output.WriteLine(level.ToString());
				output.Flush();
			}
			catch(Exception)
			{
				// On a failed write the partial file is removed, so the Load item, which is
				// enabled whenever the file exists, never offers a broken save. An open file cannot
				// be deleted, so the writer is closed first; that close can fail for the same reason,
				// yet it still releases the file.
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
				if(System.IO.File.Exists("\\Program Files\\Rubix Matrix\\savedgame.dat"))
				{
					File.Delete("\\Program Files\\Rubix Matrix\\savedgame.dat");
				}
				MessageBox.Show("Game could not be saved", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			}
			finally
			{
				if(output != null)
				{
					output.Close();
				}
			}
			timer1.Enabled = wasTimerRunning;
		}
		
		/// <summary>
		/// Stops the timer, then reads the 40 lines in save order, rebuilding each cell image from
		/// its value and making the grid visible, since it may still be hidden if no game has
		/// started. The timer restarts only for a timed save, and gameRunning is set so the arrows
		/// respond.
		/// </summary>
		private void mnuFileLoad_Click(object sender, System.EventArgs e)
		{
			Application.DoEvents();
			timer1.Enabled = false;
			StreamReader input = null;
			try
			{
				input = new StreamReader("\\Program Files\\Rubix Matrix\\savedgame.dat");
				for(int i = 0; i < 6; i++)
				{
					for(int j = 0; j < 6; j++)
					{
						gArrayInt[i][j] = int.Parse(input.ReadLine());
						gArrayBtn[i][j].Image =  new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("Rubix_Matrix.pic." + gArrayInt[i][j].ToString() + ".png"));
						gArrayBtn[i][j].Visible = true;
					}
				}
				score = int.Parse(input.ReadLine());
				lblScore.Text = score.ToString();
				time = int.Parse(input.ReadLine());
				lblTime.Text = time.ToString();
				timing = bool.Parse(input.ReadLine());
				level = int.Parse(input.ReadLine());
				lblLevel.Text = level.ToString();
				if(timing == true)
				{
					timer1.Enabled = true;
				}
				gameRunning = true;
			
			}
			catch(Exception)
			{
				// A parse or read error on an existing file deletes it, once the reader has released
				// it. Without a file, the user is told there is nothing to load.
				if(input != null)
				{
					input.Close();
				}
				if(System.IO.File.Exists("\\Program Files\\Rubix Matrix\\savedgame.dat"))
				{
					File.Delete("\\Program Files\\Rubix Matrix\\savedgame.dat");
					MessageBox.Show("Game could not be loaded", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				}
				else
				{
					MessageBox.Show("There is no saved game to load", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				}
			}
			finally
			{
				if(input != null)
				{
					input.Close();
				}
			}
		}

		/// <summary>
		/// Recomputed each time the File menu opens: game actions are offered only while
		/// gameRunning is true, and Load only while the save file exists.
		/// </summary>
		private void mnuFile_Popup(object sender, System.EventArgs e)
		{
			if(gameRunning == true)
			{
				mnuFileSave.Enabled = true;
				mnuFileSurrender.Enabled = true;
				mnuFileRestartLevel.Enabled = true;
			}
			else
			{
				mnuFileSave.Enabled = false;
				mnuFileSurrender.Enabled = false;
				mnuFileRestartLevel.Enabled = false;
			}
			if(File.Exists("\\Program Files\\Rubix Matrix\\savedgame.dat"))
			{
				mnuFileLoad.Enabled = true;
			}
			else
			{
				mnuFileLoad.Enabled = false;
			}
		}

		/// <summary>
		/// Costs 10 points and rescrambles the current level. levelRestarting keeps level
		/// unchanged, so the scramble length stays level+2 and, in timed games, the time limit
		/// resets to level*22.
		/// </summary>
		private void mnuFileRestartLevel_Click(object sender, System.EventArgs e)
		{
			timer1.Enabled = false;
			levelRestarting = true;
			score -= 10;
			lblScore.Text = score.ToString();
			randomizeGameButtons();
			levelRestarting = false;
		}
	}
}
