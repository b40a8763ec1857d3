/*
 * Renders a laid-out WPF element onto a drawing and either copies it to the clipboard or saves it
 * as a PNG file. Both ExportBitmap overloads paint a white background slightly taller than the
 * element, draw the element over it through a VisualBrush and render the result at 96 DPI. The
 * overload that takes a view model also builds a centred min/max caption and draws it in the extra
 * space below the element. SaveAsPng asks for a file name first, then renders only the element's
 * own area, with no background.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using Microsoft.Win32;
using SydeNo.GraphWithTable.ViewModel;

namespace SydeNo
{
	public static class Utils
	{
		/// <summary>
		/// Copie le dessin d'un graphique vers le presse-papier
		/// </summary>
		/// <param name="view">The wpf view model</param>
		public static void ExportBitmap(FrameworkElement view)
		{
			// ActualWidth and ActualHeight are only set after layout, so an element that has never
			// been measured gives a zero-size image.
			double width = view.ActualWidth;
			double height = view.ActualHeight;
			DrawingVisual drawingVisual = new DrawingVisual();

			// Créé un rectangle blanc avec une marge sur la taille du viewModel
			int decalage = 3;
			int margin = 6;
			// Example: a 400 x 300 element gives a 400 x 309 bitmap, and the bottom 9 units stay
			// white.
			double newHeight = height + decalage + margin;
			using (DrawingContext drawingContext = drawingVisual.RenderOpen())
			{
				// The white rectangle is drawn first so that transparent parts of the element and
				// the extra strip come out white rather than transparent.
				drawingContext.DrawRectangle(Brushes.White, null, new Rect(new Point(), new Size(width, newHeight)));

				// Copie l'image du contenu du viewmodel par dessus le rectangle blanc."
				VisualBrush visualBrush = new VisualBrush(view);
				drawingContext.DrawRectangle(visualBrush, null, new Rect(new Point(), new Size(width, height)));
			}
			// copie dans le presse papier
			RenderTargetBitmap renderBitmap = new RenderTargetBitmap((int)Math.Round(width), (int)Math.Round(newHeight), 96, 96, PixelFormats.Default);
			// At 96 DPI one device-independent unit is one pixel, so the pixel size is the layout
			// size rounded to whole numbers.
			renderBitmap.Render(drawingVisual);
			Clipboard.SetImage(renderBitmap);
		}

		/// <summary>
		/// Copie le dessin d'un graphique vers le presse-papier
		/// </summary>
		/// <param name="view">The wpf view model</param>
		/// <param name="context">ViewModel</param>
		public static void ExportBitmap(FrameworkElement view, IGraphWithTableViewModel context)
		{
			double width = view.ActualWidth;
			double height = view.ActualHeight;

			DrawingVisual drawingVisual = new DrawingVisual();

			// The cast yields the same reference, so context must not be null: the next line reads
			// its properties directly.
			var picture = context as IGraphWithTableViewModel;

			string minMaxAllText = "";
			// When MinMaxVisible is false, the caption stays empty and only the margin is added
			// below the element.
			if (picture.MinMaxVisible == true)
			{
				string leftRight = "";
				if (picture.ShowLeftAndRightLegend == true)
				{
					if (!string.IsNullOrEmpty(picture.LeftLegend) || !string.IsNullOrEmpty(picture.RightLegend))
						leftRight = picture.LeftLegend + "          " + picture.RightLegend + "\n";
				}

				if (picture.ShowComplementaryValue == false)
				{
					string minValue = picture.ShowMinOnGraph ? $"Min = {Math.Round(picture.XMinValue, 2)} {picture.XUnit}" : "";
					string maxValue = picture.ShowMaxOnGraph ? $"Max = {Math.Round(picture.XMaxValue, 2)} {picture.XUnit}" : "";

					// Example: XMaxValue 12.3456, XMinValue 1.2 and XUnit mm with both flags on
					// give "Max = 12.35 mm", then a newline, then "Min = 1.2 mm".
					if (picture.ShowMaxOnGraph && picture.ShowMinOnGraph)
						minMaxAllText = leftRight + maxValue + "\n" + minValue;
					else if (picture.ShowMaxOnGraph)
						minMaxAllText = leftRight + maxValue;
					else if (picture.ShowMinOnGraph)
						minMaxAllText = leftRight + minValue;
				}
				else
				{
					// In complementary mode both values share one "Max =" line, with min before
					// max, and the separator depends only on MinAndMaxVisible. Example: min 2, max
					// 5, unit kN gives "Max = 2/5 kN", followed by a "(Min = …)" line for the
					// complementary value.
					string maxs = picture.ShowMaxOnGraph ? ($"{Math.Round(picture.XMaxValue, 2)}") : "";
					string mins = picture.ShowMinOnGraph ? ($"{Math.Round(picture.XMinValue, 2)}") : "";
					string sep = picture.MinAndMaxVisible ? ("/") : "";
					string max = $"Max = {mins}{sep}{maxs} {picture.XUnit}";
					string complementaryValue = $"(Min = {Math.Round(picture.ComplementaryValue, 2)} {picture.ComplementaryValueUnit})";
					minMaxAllText = leftRight + max + "\n" + complementaryValue;
				}
			}

			// The text is measured with the element's DPI scale, and its Height is used to make
			// the canvas taller.
			var originalFormattedText = new FormattedText(
					   minMaxAllText,
					   System.Globalization.CultureInfo.CurrentCulture,
					   FlowDirection.LeftToRight,
					   new Typeface("Segoe UI"),
					   12,
					   Brushes.Black,
					   VisualTreeHelper.GetDpi(view).PixelsPerDip);
			originalFormattedText.TextAlignment = TextAlignment.Center;

			// Créé un rectangle blanc avec une marge sur la taille du viewModel
			int decalage = 3;
			int margin = 6;
			// Example: with a 300-high element and a 32-high caption, the canvas is 300 + 3 + 32 +
			// 6 = 341.
			double newHeight = height + decalage + originalFormattedText.Height + margin;
			using (DrawingContext drawingContext = drawingVisual.RenderOpen())
			{
				drawingContext.DrawRectangle(Brushes.White, null, new Rect(new Point(), new Size(width, newHeight)));

				// Copie l'image du contenu du viewmodel par dessus le rectangle blanc."
				VisualBrush visualBrush = new VisualBrush(view);
				drawingContext.DrawRectangle(visualBrush, null, new Rect(new Point(), new Size(width, height)));

				if (!string.IsNullOrEmpty(minMaxAllText))
				{
					// With centred alignment, the x of the origin is the middle of the text, so
					// width / 2 centres it; the text starts 3 units below the element.
					drawingContext.DrawText(originalFormattedText, new Point(width / 2, height + decalage));
				}
			}

			// copie dans le presse papier
			RenderTargetBitmap renderBitmap = new RenderTargetBitmap((int)Math.Round(width), (int)Math.Round(newHeight), 96, 96, PixelFormats.Default);
			renderBitmap.Render(drawingVisual);
			Clipboard.SetImage(renderBitmap);
		}

		public static void SaveAsPng(FrameworkElement view)
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Filter = "PNG (*.png)|*.png";
			// Cancelling the dialog returns before any rendering or file access.
			if (saveFileDialog.ShowDialog().GetValueOrDefault() == false)
				return;

			Size size = new Size(view.ActualWidth, view.ActualHeight);
			// The size is truncated, so a width or height below 1 also ends the method, without
			// writing the file the user chose.
			if (size.IsEmpty || (int)size.Width == 0 || (int)size.Height == 0)
				return;

			// Pbgra32 with no background rectangle keeps transparent areas transparent in the PNG,
			// unlike the clipboard export.
			RenderTargetBitmap result = new RenderTargetBitmap((int)size.Width, (int)size.Height, 96d, 96d, PixelFormats.Pbgra32);

			DrawingVisual drawingVisual = new DrawingVisual();
			using (DrawingContext drawingContext = drawingVisual.RenderOpen())
			{
				VisualBrush visualBrush = new VisualBrush(view);
				drawingContext.DrawRectangle(visualBrush, null, new Rect(new Point(), size));
				drawingContext.Close();
			}

			result.Render(drawingVisual);

			PngBitmapEncoder encoder = new PngBitmapEncoder();
			encoder.Frames.Add(BitmapFrame.Create(result));
			// FileMode.Create overwrites an existing file of the same name.
			using (FileStream fileStream = new FileStream(saveFileDialog.FileName, FileMode.Create))
				encoder.Save(fileStream);
		}
	}
}
