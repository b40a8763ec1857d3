using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using ViewModels.ViewModel.Print;

namespace Scage.Printing;

/// <summary>
/// Lays the pages of the report's flow document on pages of a fixed size, inside the margins, and
/// draws in the margins a header (project name, name of the case the page belongs to) and a footer
/// (page number), each separated from the content by a rule.
/// </summary>
public class DocumentPaginatorWrapper : DocumentPaginator
{
    private readonly DocumentPaginator _paginator;
    private readonly Size _margin;
    private readonly double _ruleThickness;
    private readonly IPrintWizardViewModel _printWizard;
    private readonly List<Tuple<int, string>> _pageCounts;
    private Size _pageSize;

    /// <param name="paginator">Paginator of the report's flow document.</param>
    /// <param name="pageSize">Size of a printed page.</param>
    /// <param name="margin">Horizontal and vertical margins; the header and footer are drawn in the vertical ones.</param>
    /// <param name="ruleThickness">Thickness of the rules under the header and over the footer.</param>
    /// <param name="printWizard">Print wizard, for the project's name.</param>
    /// <param name="pageCounts">For each printed case in order, the page count of the document once that case was added, and the case's name.</param>
    public DocumentPaginatorWrapper(DocumentPaginator paginator, Size pageSize, Size margin, int ruleThickness,
        IPrintWizardViewModel printWizard, List<Tuple<int, string>> pageCounts)
    {
        _paginator = paginator;
        _margin = margin;
        _ruleThickness = ruleThickness;
        _printWizard = printWizard;
        _pageCounts = pageCounts ?? new List<Tuple<int, string>>();
        PageSize = pageSize;
    }

    public override bool IsPageCountValid => _paginator.IsPageCountValid;

    public override int PageCount => _paginator.PageCount;

    public override IDocumentPaginatorSource Source => _paginator.Source;

    public override Size PageSize
    {
        get => _pageSize;
        set
        {
            _pageSize = value;
            // The content gets what the margins leave of the page.
            _paginator.PageSize = new Size(
                Math.Max(0, value.Width - _margin.Width * 2),
                Math.Max(0, value.Height - _margin.Height * 2));
        }
    }

    public override DocumentPage GetPage(int pageNumber)
    {
        DocumentPage page = _paginator.GetPage(pageNumber);

        var content = new ContainerVisual { Transform = new TranslateTransform(_margin.Width, _margin.Height) };
        content.Children.Add(page.Visual);

        var newPage = new ContainerVisual();
        newPage.Children.Add(content);
        newPage.Children.Add(DrawHeaderAndFooter(pageNumber, page.Visual));

        return new DocumentPage(newPage, _pageSize, Move(page.BleedBox), Move(page.ContentBox));
    }

    /// <summary>
    /// Name of the case that page <paramref name="pageNumber"/> (0-based) belongs to: the first case
    /// whose cumulative page count goes past it.
    /// </summary>
    private string GetCaseName(int pageNumber)
    {
        foreach (var pageCount in _pageCounts)
        {
            if (pageNumber < pageCount.Item1)
                return pageCount.Item2 ?? string.Empty;
        }
        return string.Empty;
    }

    private DrawingVisual DrawHeaderAndFooter(int pageNumber, Visual pageVisual)
    {
        double pixelsPerDip = pageVisual != null ? VisualTreeHelper.GetDpi(pageVisual).PixelsPerDip : 1.0;
        var visual = new DrawingVisual();
        using (DrawingContext dc = visual.RenderOpen())
        {
            double left = _margin.Width;
            double right = _pageSize.Width - _margin.Width;
            var pen = new Pen(Brushes.Black, _ruleThickness);

            // Header: project name on the left, case name on the right, a rule under them.
            string projectName = _printWizard?.CurrentFile?.ProjectInfos?.Name ?? string.Empty;
            FormattedText projectText = CreateText(projectName, pixelsPerDip);
            FormattedText caseText = CreateText(GetCaseName(pageNumber), pixelsPerDip);
            double headerY = Math.Max(0, _margin.Height - projectText.Height - _ruleThickness - 2);
            dc.DrawText(projectText, new Point(left, headerY));
            dc.DrawText(caseText, new Point(Math.Max(left, right - caseText.Width), headerY));
            dc.DrawLine(pen, new Point(left, _margin.Height - _ruleThickness), new Point(right, _margin.Height - _ruleThickness));

            // Footer: a rule, then "page / pages" on the right.
            double footerTop = _pageSize.Height - _margin.Height;
            dc.DrawLine(pen, new Point(left, footerTop + _ruleThickness), new Point(right, footerTop + _ruleThickness));
            FormattedText pageText = CreateText(string.Format(CultureInfo.CurrentCulture, "{0} / {1}", pageNumber + 1, PageCount), pixelsPerDip);
            dc.DrawText(pageText, new Point(Math.Max(left, right - pageText.Width), footerTop + _ruleThickness + 2));
        }
        return visual;
    }

    private static FormattedText CreateText(string text, double pixelsPerDip)
    {
        return new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
            new Typeface("Segoe UI"), 10, Brushes.Black, pixelsPerDip);
    }

    private Rect Move(Rect rect)
    {
        // A page whose box is empty keeps it empty.
        if (rect.IsEmpty)
            return rect;
        return new Rect(rect.Left + _margin.Width, rect.Top + _margin.Height, rect.Width, rect.Height);
    }
}
