using System;

namespace Rubix_Matrix
{
	/// <summary>
	/// The edition of the game. Form1 compares it with "demo": the demo plays five levels and
	/// saves no high scores.
	/// </summary>
	public class Version
	{
		public static string version()
		{
			return "demo";
		}
	}
}
