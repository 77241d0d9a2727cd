using System;
using System.Runtime.CompilerServices;
using System.Drawing.Imaging;
using Microsoft.Office.Interop.Excel;

namespace BranoTec
{
    public partial class Excel
    {
        #region Fields
        /// <summary>
        /// File type of the temporary report images (the saw-cut, solid and view pictures put on
        /// the sheet).
        /// </summary>
        private readonly ImageFormat ExportImagesFileTypeSawCutSolid = ImageFormat.Png;
        #endregion

        #region Types
        /// <summary>
        /// What MergeRange does with the range.
        /// </summary>
        private enum RangeKind
        {
            Merge
        }

        /// <summary>
        /// Which edge of the header band DrawHeaderBandEdge draws: the top edge of the first
        /// header row (Top) or the bottom edge of the last one (Bottom).
        /// </summary>
        private enum HeaderBandEdge
        {
            Top,
            Bottom
        }

        /// <summary>
        /// The cached dynamic call sites of the header build (FillReportSheet). Each is null at
        /// start and is created on its first use.
        /// </summary>
        private static class CellAlignBinders
        {
            public static CallSite<Func<CallSite, object, XlHAlign, object>> HorizontalAlignBinder01;
            public static CallSite<Func<CallSite, object, XlHAlign, object>> HorizontalAlignBinder02;
            public static CallSite<Func<CallSite, object, XlHAlign, object>> HorizontalAlignBinder03;
            public static CallSite<Func<CallSite, object, XlHAlign, object>> HorizontalAlignBinder04;
            public static CallSite<Func<CallSite, object, XlHAlign, object>> HorizontalAlignBinder05;
            public static CallSite<Func<CallSite, object, XlHAlign, object>> HorizontalAlignBinder06;
            public static CallSite<Func<CallSite, object, XlHAlign, object>> HorizontalAlignBinder07;
            public static CallSite<Func<CallSite, object, XlHAlign, object>> HorizontalAlignBinder08;
            public static CallSite<Func<CallSite, object, XlHAlign, object>> HorizontalAlignBinder09;
            public static CallSite<Func<CallSite, object, XlHAlign, object>> HorizontalAlignBinder10;
            public static CallSite<Func<CallSite, object, XlHAlign, object>> HorizontalAlignBinder11;
            public static CallSite<Func<CallSite, object, XlHAlign, object>> HorizontalAlignBinder12;
            public static CallSite<Func<CallSite, object, XlHAlign, object>> HorizontalAlignBinder13;
            public static CallSite<Func<CallSite, object, XlHAlign, object>> HorizontalAlignBinder14;
            public static CallSite<Func<CallSite, object, XlHAlign, object>> HorizontalAlignBinder15;
            public static CallSite<Func<CallSite, object, XlHAlign, object>> HorizontalAlignBinder16;
            public static CallSite<Func<CallSite, object, XlHAlign, object>> HorizontalAlignBinder17;
            public static CallSite<Func<CallSite, object, XlHAlign, object>> HorizontalAlignBinder18;
            public static CallSite<Func<CallSite, object, XlHAlign, object>> HorizontalAlignBinder19;
            public static CallSite<Func<CallSite, object, XlHAlign, object>> HorizontalAlignBinder20;
            public static CallSite<Func<CallSite, object, XlHAlign, object>> HorizontalAlignBinder21;
            public static CallSite<Func<CallSite, object, XlHAlign, object>> HorizontalAlignBinder22;
            public static CallSite<Func<CallSite, object, XlHAlign, object>> HorizontalAlignBinder23;
            public static CallSite<Func<CallSite, object, XlHAlign, object>> HorizontalAlignBinder24;
            public static CallSite<Func<CallSite, object, XlHAlign, object>> HorizontalAlignBinder25;
            public static CallSite<Func<CallSite, object, XlHAlign, object>> HorizontalAlignBinder26;
            public static CallSite<Func<CallSite, object, XlHAlign, object>> HorizontalAlignBinder27;
            public static CallSite<Func<CallSite, object, double, object>> NumericValueBinder;
        }
        #endregion

        #region Ranges
        /// <summary>
        /// Merges the sheet cells from fromCell to toCell (a group header line or the total row).
        /// The range is reached by late binding.
        /// </summary>
        private void MergeRange(RangeKind kind, string fromCell, string toCell)
        {
            dynamic range = xlWorkSheet.Range[fromCell, toCell];
            if (kind == RangeKind.Merge)
            {
                range.Merge();
            }
        }

        /// <summary>
        /// Closes the header band from fromCell to toCell: the top edge of the first header row
        /// (Top), the bottom edge of the last one (Bottom). The border is reached by late
        /// binding, as WriteFormattedCell does.
        /// </summary>
        private void DrawHeaderBandEdge(HeaderBandEdge edge, string fromCell, string toCell)
        {
            object range = xlWorkSheet.Range[fromCell, toCell];
            object borders = GetComMember(range, ResourceStringTable.LookupString(20371), true);
            object border = GetComIndex(borders, edge == HeaderBandEdge.Top ? XlBordersIndex.xlEdgeTop : XlBordersIndex.xlEdgeBottom);
            SetComMember(border, ResourceStringTable.LookupString(20365), System.Drawing.KnownColor.Black);
        }
        #endregion
    }
}
