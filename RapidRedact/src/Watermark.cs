using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using OCL_Trapeze;

namespace RapidRedact
{
	/// <summary>
	/// Text drawn faintly across the middle of a page image, along its diagonal.
	/// </summary>
	public class Watermark
	{
		private readonly string _text;

		public Watermark(string text)
		{
			_text = text;
		}

		/// <summary>
		/// A white page image to draw a watermark on.
		/// </summary>
		public static Dib MakeBlankDIB(int width, int height)
		{
			return new Dib(width, height);
		}

		public void Apply(Dib dib)
		{
			var bitmap = dib.Bitmap;
			using (var graphics = Graphics.FromImage(bitmap))
			using (var brush = new SolidBrush(Color.FromArgb(80, Color.Gray)))
			{
				graphics.SmoothingMode = SmoothingMode.AntiAlias;
				graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
				var diagonal = (float)Math.Sqrt(bitmap.Width * bitmap.Width + bitmap.Height * bitmap.Height);
				using (var probe = new Font(FontFamily.GenericSansSerif, 100f, FontStyle.Bold, GraphicsUnit.Pixel))
				{
					var size = graphics.MeasureString(_text, probe);
					// The text fills about two thirds of the diagonal.
					using (var font = new Font(probe.FontFamily, Math.Max(1f, 100f * diagonal * 2 / 3 / Math.Max(1f, size.Width)), FontStyle.Bold, GraphicsUnit.Pixel))
					{
						graphics.TranslateTransform(bitmap.Width / 2f, bitmap.Height / 2f);
						graphics.RotateTransform((float)(-Math.Atan2(bitmap.Height, bitmap.Width) * 180 / Math.PI));
						var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
						graphics.DrawString(_text, font, brush, 0, 0, format);
					}
				}
			}
		}
	}
}
