// Stand-in for OpenNETCF's ButtonEx (the Smart Device Framework is not to be had here): a control that paints its Image.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace OpenNETCF.Windows.Forms
{
	/// <summary>
	/// Derives from Control, not Button, so that a disabled tile still shows its colour. Click
	/// comes from Control. BorderStyle is kept for the caller; no border is drawn.
	/// </summary>
	public class ButtonEx : Control
	{
		private Image image;
		private BorderStyle borderStyle = BorderStyle.None;

		public Image Image
		{
			get
			{
				return image;
			}
			set
			{
				image = value;
				Invalidate();
			}
		}

		public BorderStyle BorderStyle
		{
			get
			{
				return borderStyle;
			}
			set
			{
				borderStyle = value;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if(image != null)
			{
				e.Graphics.DrawImage(image, 0, 0, image.Width, image.Height);
			}
			base.OnPaint(e);
		}
	}
}
