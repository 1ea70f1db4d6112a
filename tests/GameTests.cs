/*
 * Drives Form1 through reflection: Call invokes its private handlers by name, and Get and Set read
 * and write its private fields, so each test can arrange a board, score or clock and then check
 * the result. Each test gets a fresh Form1 in its own temporary current directory. Tests run one
 * at a time because the current directory and HighscoreForm's static lists are shared by the whole
 * process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using OpenNETCF.Windows.Forms;
using Rubix_Matrix;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Rubix_Matrix.Tests
{
	/// <summary>
	/// Runs Form1's handlers as the program does, on a Form1 shown, so after Form1_Load. A timer closes every
	/// dialog that opens, noting its title, and types a name into NewHighscoreForm.
	/// </summary>
	public class GameTests : IDisposable
	{
		/// <summary>
		/// On a system where a backslash is an ordinary file-name character, such as one with the
		/// ln and /dev/full used below, this names a single file directly in the current directory.
		/// </summary>
		const string SaveFile = "\\Program Files\\Rubix Matrix\\savedgame.dat";
		readonly string oldDirectory = Directory.GetCurrentDirectory();
		/// <summary>
		/// A random folder per test, deleted with its contents by Dispose, so saved games and
		/// high-score files never pass from one test to another.
		/// </summary>
		readonly string directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		/// <summary>
		/// A Windows Forms timer ticks on the UI thread whenever a message loop runs, including a
		/// modal dialog's loop, which is how CloseDialogs reaches dialogs the handlers wait on.
		/// </summary>
		readonly Timer closer = new Timer();
		readonly List<string> dialogs = new List<string>();
		string helpText;
		Form1 form;

		public GameTests()
		{
			Directory.CreateDirectory(directory);
			Directory.SetCurrentDirectory(directory);
			closer.Interval = 50;
			closer.Tick += CloseDialogs;
			// Started before Show, so the notice that opens while the form loads is already
			// recorded and closed when the constructor returns.
			closer.Start();
			form = new Form1();
			form.Show();
		}

		public void Dispose()
		{
			closer.Stop();
			form.Dispose();
			Directory.SetCurrentDirectory(oldDirectory);
			Directory.Delete(directory, true);
		}

		void CloseDialogs(object sender, EventArgs e)
		{
			// Copied to an array first, because closing a form removes it from
			// Application.OpenForms.
			Form[] forms = new Form[Application.OpenForms.Count];
			((System.Collections.ICollection)Application.OpenForms).CopyTo(forms, 0);
			foreach (Form open in forms)
			{
				if (open is Form1 || !open.Visible)
					continue;
				dialogs.Add(open.Text);
				foreach (Control control in open.Controls)
				{
					// The name goes in before Close, so NewHighscoreForm's Closing handler copies
					// Tester into name, which the high-score rows then show.
					if (control is TextBox && open is NewHighscoreForm)
						control.Text = "Tester";
					if (control is TextBox && open is HelpForm)
						helpText = control.Text;
				}
				open.Close();
			}
		}

		object Call(string name, object sender = null)
		{
			MethodInfo method = typeof(Form1).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance);
			// Handlers get the given sender and EventArgs.Empty; parameterless methods such as
			// levelCompleted get no arguments, and their result comes back boxed.
			return method.Invoke(form, method.GetParameters().Length == 0 ? null : new object[] { sender, EventArgs.Empty });
		}

		T Get<T>(string name)
		{
			return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		void Set(string name, object value)
		{
			typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, value);
		}

		/// <summary>
		/// Returns the game's own array, not a copy, so assigning into Board changes the board the
		/// handlers work on.
		/// </summary>
		int[][] Board { get { return Get<int[][]>("gArrayInt"); } }

		/// <summary>Rows one colour each, column 0 shifted down by one: one up click on column 0 solves it.</summary>
		void DealOneMoveFromSolved()
		{
			// Traced: row 2 gets colour 1 in column 0; the up click moves row 3's value (3+5)%6 =
			// 2 into it, so every row i ends up all colour i.
			for (int i = 0; i < 6; i++)
				for (int j = 0; j < 6; j++)
					Board[i][j] = j == 0 ? (i + 5) % 6 : i;
		}

		static string[] Rows(string list)
		{
			// A new HighscoreForm fills its list views from the static lists when constructed, so
			// this reads the lists as they stand now.
			using (HighscoreForm shown = new HighscoreForm())
			{
				ListView view = (ListView)typeof(HighscoreForm).GetField(list, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(shown);
				List<string> rows = new List<string>();
				foreach (ListViewItem item in view.Items)
					rows.Add(item.SubItems[0].Text + " " + item.SubItems[1].Text + " " + item.SubItems[2].Text);
				return rows.ToArray();
			}
		}

		[Fact]
		public void Start_ShowsDemoNoticeMenusAndArrowsWithTilesHidden()
		{
			Assert.Equal(new[] { "DEMO" }, dialogs);
			Assert.NotNull(Get<PictureBox>("pictureBox1").Image);
			Assert.True(Get<MenuItem>("mnuFile").Enabled && Get<MenuItem>("mnuHighscore").Enabled && Get<MenuItem>("mnuHelp").Enabled);
			foreach (string arrows in new[] { "upButtons", "downButtons", "leftButtons", "rightButtons" })
				foreach (ButtonEx arrow in Get<ButtonEx[]>(arrows))
					Assert.True(form.Controls.Contains(arrow) && arrow.Image != null);
			foreach (ButtonEx[] row in Get<ButtonEx[][]>("gArrayBtn"))
				foreach (ButtonEx tile in row)
					Assert.False(tile.Visible);
		}

		[Fact]
		public void NewGame_TimedCountsDownFrom22_UntimedKeepsClockStopped()
		{
			Call("mnuFileNew_Click");
			Assert.Equal("1", Get<Label>("lblLevel").Text);
			// Level 1 gives 1 x 22 seconds; one tick takes it to 21.
			Assert.Equal("22", Get<Label>("lblTime").Text);
			Assert.True(Get<Timer>("timer1").Enabled);
			Assert.False((bool)Call("levelCompleted"));
			Assert.True(Get<ButtonEx[][]>("gArrayBtn")[5][5].Visible);
			Call("timer1_Tick");
			Assert.Equal("21", Get<Label>("lblTime").Text);

			Call("mnuFileNewNoTiming_Click");
			Assert.Equal("1", Get<Label>("lblLevel").Text);
			Assert.Equal(0, Get<int>("time"));
			Assert.False(Get<Timer>("timer1").Enabled);
			Assert.False((bool)Call("levelCompleted"));
		}

		[Fact]
		public void Arrows_ShiftLinesWithWrapAndMovePicturesWithValues()
		{
			Call("mnuFileNewNoTiming_Click");
			ButtonEx[][] tiles = Get<ButtonEx[][]>("gArrayBtn");
			string[] handlers = { "up_Click", "down_Click", "left_Click", "right_Click" };
			string[] arrows = { "upButtons", "downButtons", "leftButtons", "rightButtons" };
			// Source of each moved value: up takes the tile one row below, down the one above (5
			// is -1 modulo 6), left the one to the right, right the one to the left.
			int[][] delta = { new[] { 1, 0 }, new[] { 5, 0 }, new[] { 0, 1 }, new[] { 0, 5 } };
			for (int d = 0; d < 4; d++)
			{
				// Each cell differs from its row neighbours by 2 and its column neighbours by 1
				// modulo 6, so every moved cell changes value and no row or column starts uniform.
				for (int i = 0; i < 6; i++)
					for (int j = 0; j < 6; j++)
						Board[i][j] = (i + 2 * j) % 6;
				int[,] values = new int[6, 6];
				object[,] images = new object[6, 6];
				for (int i = 0; i < 6; i++)
					for (int j = 0; j < 6; j++)
					{
						values[i, j] = Board[i][j];
						images[i, j] = tiles[i][j].Image;
					}
				Call(handlers[d], Get<ButtonEx[]>(arrows[d])[2]);
				for (int i = 0; i < 6; i++)
					for (int j = 0; j < 6; j++)
					{
						bool moved = d < 2 ? j == 2 : i == 2;
						int fi = moved ? (i + delta[d][0]) % 6 : i, fj = moved ? (j + delta[d][1]) % 6 : j;
						Assert.Equal(values[fi, fj], Board[i][j]);
						// Same checks the Image object itself, so each picture must travel with
						// its value.
						Assert.Same(images[fi, fj], tiles[i][j].Image);
					}
			}
		}

		[Fact]
		public void Arrows_CostAPointPastLevelPlus11MovesThenEvery10()
		{
			Call("mnuFileNewNoTiming_Click");
			for (int i = 0; i < 6; i++)
				for (int j = 0; j < 6; j++)
					Board[i][j] = (i + 2 * j) % 6;
			// Counting from zero makes move 13 the first beyond level + 11 = 12, and move 23 the
			// next ten later.
			Set("moves", 0);
			int[] scoreAfter = new int[24];
			for (int move = 1; move <= 23; move++)
			{
				// Only columns 0 and 1 move, and columns 2 and 3 keep (i+4)%6 and i, so the board
				// stays unsolved through all 23 moves.
				Call("up_Click", Get<ButtonEx[]>("upButtons")[move % 2]);
				scoreAfter[move] = Get<int>("score");
			}
			Assert.Equal(0, scoreAfter[12]);
			Assert.Equal(-1, scoreAfter[13]);
			Assert.Equal(-1, scoreAfter[22]);
			Assert.Equal(-2, scoreAfter[23]);
		}

		[Fact]
		public void SolvingALevel_ScoresBonusAndDealsNextLevel()
		{
			Call("mnuFileNew_Click");
			DealOneMoveFromSolved();
			Set("time", 10);
			Call("up_Click", Get<ButtonEx[]>("upButtons")[0]);
			Assert.Contains("Level completed", dialogs);
			// 100 for the level plus 5 for each of the 10 seconds left; level 2 then gets 2 x 22 =
			// 44 seconds.
			Assert.Equal(150, Get<int>("score"));
			Assert.Equal(2, Get<int>("level"));
			Assert.Equal("44", Get<Label>("lblTime").Text);
			Assert.False((bool)Call("levelCompleted"));
		}

		[Fact]
		public void SolvingLevel5InDemo_EndsGameThroughSurrender()
		{
			Call("mnuFileNew_Click");
			Set("level", 5);
			DealOneMoveFromSolved();
			Set("time", 4);
			Call("up_Click", Get<ButtonEx[]>("upButtons")[0]);
			// In the demo the fifth level ends the game: level stays 5, and 100 + 5 x 4 = 120
			// enters the timed list under the name CloseDialogs types.
			Assert.False(Get<bool>("gameRunning"));
			Assert.Equal(5, Get<int>("level"));
			Assert.Equal(new[] { "1 Tester 120" }, Rows("lvTiming"));
			Assert.Contains("Highscore", dialogs);
		}

		[Fact]
		public void TimeRunningOut_EndsTimedGame()
		{
			Call("mnuFileNew_Click");
			Set("time", 0);
			Call("timer1_Tick");
			Assert.False(Get<bool>("gameRunning"));
			Assert.False(Get<Timer>("timer1").Enabled);
			Assert.Equal("Rubix Matrix", dialogs[dialogs.Count - 1]);
			// A score of 0 is not a high score, so the list stays empty; the 30 of the second run
			// enters it.
			Assert.Empty(Rows("lvTiming"));

			Call("mnuFileNew_Click");
			Set("score", 30);
			Set("time", 0);
			Call("timer1_Tick");
			Assert.Equal(new[] { "1 Tester 30" }, Rows("lvTiming"));
		}

		[Fact]
		public void Surrender_EntersScoreInListOfGameMode()
		{
			Call("mnuFileNewNoTiming_Click");
			Set("score", 40);
			Call("mnuFileSurrender_Click");
			Assert.False(Get<bool>("gameRunning"));
			// Untimed scores go to lvNoTiming and timed ones to lvTiming, and neither touches the
			// other list.
			Assert.Equal(new[] { "1 Tester 40" }, Rows("lvNoTiming"));
			Assert.Empty(Rows("lvTiming"));

			Call("mnuFileNew_Click");
			Set("score", 70);
			Call("mnuFileSurrender_Click");
			Assert.False(Get<Timer>("timer1").Enabled);
			Assert.Equal(new[] { "1 Tester 70" }, Rows("lvTiming"));
			Assert.Equal(new[] { "1 Tester 40" }, Rows("lvNoTiming"));
		}

		[Fact]
		public void RestartLevel_Costs10AndDealsSameLevelWithFullClock()
		{
			Call("mnuFileNew_Click");
			Set("level", 3);
			Set("score", 50);
			Set("time", 5);
			Call("mnuFileRestartLevel_Click");
			// 50 - 10 = 40, and level 3 gets 3 x 22 = 66 seconds with the clock running again.
			Assert.Equal(40, Get<int>("score"));
			Assert.Equal(3, Get<int>("level"));
			Assert.Equal(66, Get<int>("time"));
			Assert.True(Get<Timer>("timer1").Enabled);
		}

		[Fact]
		public void SaveThenLoad_RestoresGame_BrokenSaveIsDeleted()
		{
			Call("mnuFileNew_Click");
			Set("score", 123);
			Set("time", 17);
			int[][] saved = new int[6][];
			for (int i = 0; i < 6; i++)
				saved[i] = (int[])Board[i].Clone();
			Call("mnuFileSave_Click");

			Call("mnuFileNewNoTiming_Click");
			Call("up_Click", Get<ButtonEx[]>("upButtons")[0]);
			Call("mnuFileLoad_Click");
			Assert.Equal(saved, Board);
			Assert.Equal(123, Get<int>("score"));
			Assert.Equal(17, Get<int>("time"));
			Assert.True(Get<bool>("timing") && Get<Timer>("timer1").Enabled);
			Assert.Equal("1", Get<Label>("lblLevel").Text);

			// Content that cannot be read as a save: loading must show Error and delete the file.
			File.WriteAllText(SaveFile, "broken\n");
			Call("mnuFileLoad_Click");
			Assert.False(File.Exists(SaveFile));
			Assert.Equal("Error", dialogs[dialogs.Count - 1]);

			// Storage full: the write fails, the partial save is removed and the game does not crash.
			System.Diagnostics.ProcessStartInfo link = new System.Diagnostics.ProcessStartInfo("ln", "-s /dev/full \"" + SaveFile + "\"");
			link.UseShellExecute = false;
			// Waits so the link exists before the save writes through it; writes to /dev/full
			// always fail for lack of space.
			System.Diagnostics.Process.Start(link).WaitForExit();
			Call("mnuFileSave_Click");
			Assert.False(File.Exists(SaveFile));
		}

		[Fact]
		public void FileMenu_EnablesGameItemsWhileRunningAndLoadWhenSaveExists()
		{
			string[] items = new[] { "mnuFileSave", "mnuFileSurrender", "mnuFileRestartLevel", "mnuFileLoad" };
			Call("mnuFile_Popup");
			foreach (string item in items)
				Assert.False(Get<MenuItem>(item).Enabled);
			Call("mnuFileNew_Click");
			// Saving creates the file that enables Load; the other three items need a game
			// running.
			Call("mnuFileSave_Click");
			Call("mnuFile_Popup");
			foreach (string item in items)
				Assert.True(Get<MenuItem>(item).Enabled);
		}

		[Fact]
		public void HelpAndAbout_OpenTheirDialogs()
		{
			Call("mnuHelpHelp_Click");
			Assert.Equal("Help", dialogs[dialogs.Count - 1]);
			// helpText was copied from the help box by CloseDialogs before it closed the window.
			Assert.Contains("every row, or every column", helpText);
			Call("mnuHelpAbout_Click");
			Assert.Equal("About Rubix Matrix", dialogs[dialogs.Count - 1]);
		}

		[Fact]
		public void Exit_ClosesTheWindow()
		{
			Call("mnuFileExit_Click");
			Assert.False(form.Visible);
		}

		[Fact]
		public void HighscoreLists_KeepTenBestHighestFirstApartFromEachOther()
		{
			Assert.False(HighscoreForm.isHighscore(0));
			// Scores 10 to 110: the eleventh insert drops 10. Late's 50 goes below P5's equal 50
			// and pushes P2's 20 off, so rank 10 is P3 30 and only scores above 30 qualify.
			for (int score = 1; score <= 11; score++)
				HighscoreForm.insertHighscore(score * 10, "P" + score);
			HighscoreForm.insertHighscore(50, "Late");
			string[] rows = Rows("lvTiming");
			Assert.Equal(10, rows.Length);
			Assert.Equal("1 P11 110", rows[0]);
			Assert.Equal("7 P5 50", rows[6]);
			Assert.Equal("8 Late 50", rows[7]);
			Assert.Equal("10 P3 30", rows[9]);
			Assert.False(HighscoreForm.isHighscore(30));
			Assert.True(HighscoreForm.isHighscore(31));
			Assert.True(HighscoreForm.isHighscoreWOT(1));
			Assert.Empty(Rows("lvNoTiming"));

			HighscoreForm.insertHighscoreWOT(5, "U");
			HighscoreForm.clearHighscores();
			Assert.Empty(Rows("lvTiming"));
			Assert.Empty(Rows("lvNoTiming"));
			// The demo saves no high scores, so clearing writes no file.
			Assert.Empty(Directory.GetFiles(directory));
		}

		[Fact]
		public void ReadHighscores_ReadsBothListsAndEmptiesThemOnABrokenFile()
		{
			const string file = "\\Program Files\\Rubix Matrix\\highscores.dat";
			// Ann and Bob are in file order, but insertHighscore ranks Bob's 120 first.
			File.WriteAllText(file, "2\nAnn\n90\nBob\n120\n1\nCid\n7\n");
			HighscoreForm.readHighscores();
			Assert.Equal(new[] { "1 Bob 120", "2 Ann 90" }, Rows("lvTiming"));
			Assert.Equal(new[] { "1 Cid 7" }, Rows("lvNoTiming"));

			File.WriteAllText(file, "2\nAnn\nninety\n");
			HighscoreForm.readHighscores();
			Assert.Empty(Rows("lvTiming"));
		}
	}
}
