/*
 * Writes the heading block of a report worksheet through Excel interop. One pass over the selected
 * list items lays down column headings, from one to four columns per item, across up to three
 * stacked rows. The headings are localized strings, and a column counter carries each item's
 * position on to the next. After that pass the method fills the fixed title and info cells, writes
 * the current date and time, sizes the view columns, adds optional note cells and draws the top
 * and bottom edges of the heading band. All of it works on instance state of the Excel class: the
 * worksheet, the selected items, the main form's localization, the model and the option flags.
 * Alignment and width changes go through dynamic call sites that are cached in static fields and
 * created on first use.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.CSharp;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Office.Interop.Excel;
using Tekla.Structures;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Datatype;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Model.Operations;
using Tekla.Structures.Model.UI;

namespace BranoTec
{
	public partial class Excel
	{
		/// <summary>
		/// Builds the heading for the current selection. The incoming address.RowNumber offsets
		/// every row written inside the loop. It is then set to 1, so every later row is counted
		/// from 1, whatever value the caller passed. Per the C# rules for parameters, whether that
		/// change reaches the caller depends on whether ColumnAddress is a class or a struct.
		/// Column letters are formed by adding to character code 65 ('A'), so they stay letters
		/// only while the computed code is at most 90 ('Z').
		/// </summary>
		private void FillReportSheet(ColumnAddress address)
		{
			// Base offset of the heading rows. It is raised by one after the loop, and rows
			// RowNumber+7 and RowNumber+8 are then centered as one block.
			int headerRow = 6;
			// One-based column counter shared by every case. Each case advances it by the number
			// of columns it filled, so after the loop it points one past the last heading column.
			int column = 1;
			// Both this and endColumn are set from the same expression after the loop. They differ
			// only in where they are used.
			char lastColumn;
			// Left edge of the centered heading range. It has the same character code, 65, that
			// the other ranges pass as a number.
			char firstColumn = 'A';
			char endColumn;
			// Column of the view heading being written. It is set at the start of each view case
			// and always equals the column counter at that moment.
			int viewColumn = 0;
			// Third-row text of a view heading. START cases take one resource and END cases take
			// another; these are the same two resources the angle columns use on their third row.
			string viewLabel = string.Empty;
			// Collects the column of every view heading so the width can be set on each one after
			// AutoFit.
			List<int> viewColumns = new List<int>();
			// Items are handled in list order, so the order of selectedItems is the left-to-right
			// order of the heading columns.
			foreach (ListItem listItem in selectedItems)
			{
				// An item type with no case here writes nothing and leaves the column counter
				// unchanged, so it takes up no column at all.
				switch (listItem.type)
				{
				// Single-cell headings like this one fill only the first heading row and advance
				// the counter by one through the post-increment inside the indexer.
				case ListItem.ItemType.AMOUNT:
					xlWorkSheet.Cells[address.RowNumber + 6, column++] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19790));
					break;
				// Takes up four adjacent columns. All four share the same first-row text. The
				// second and third rows pair two resources each way, so the four columns form the
				// 2×2 combinations of those strings.
				case ListItem.ItemType.ANGLES:
				{
					// The starting row and column are saved here because the counter moves on as
					// columns are written. The centering loop below still needs the block's first
					// column.
					int angleRow = address.RowNumber + 6;
					int angleColumn = column;
					// The first of the four columns. Each column gets three stacked cells before
					// the counter moves on.
					xlWorkSheet.Cells[address.RowNumber + 6, column] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19802));
					xlWorkSheet.Cells[address.RowNumber + 7, column] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(16573));
					xlWorkSheet.Cells[address.RowNumber + 8, column] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19815));
					column++;
					xlWorkSheet.Cells[address.RowNumber + 6, column] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19802));
					xlWorkSheet.Cells[address.RowNumber + 7, column] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(16573));
					xlWorkSheet.Cells[address.RowNumber + 8, column] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19824));
					column++;
					xlWorkSheet.Cells[address.RowNumber + 6, column] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19802));
					xlWorkSheet.Cells[address.RowNumber + 7, column] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(17243));
					xlWorkSheet.Cells[address.RowNumber + 8, column] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19815));
					column++;
					xlWorkSheet.Cells[address.RowNumber + 6, column] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19802));
					xlWorkSheet.Cells[address.RowNumber + 7, column] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(17243));
					xlWorkSheet.Cells[address.RowNumber + 8, column] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19824));
					column++;
					// Centers all 12 cells of the angle block, 3 rows by 4 columns, after the text
					// is written. With angleColumn = 5, for example, the loop touches columns 5 to
					// 8 on rows angleRow to angleRow + 2.
					for (int i = 0; i < 4; i++)
					{
						// Each call site is created once, on first use, and stored in a static
						// field. Later iterations and later calls of this method reuse it without
						// binding again.
						if (Excel.CellAlignBinders.HorizontalAlignBinder01 == null)
						{
							// Builds a dynamic member setter. The member name comes from the
							// resource table. It receives the target cell as a dynamic argument
							// and the alignment value as a typed constant argument.
							Excel.CellAlignBinders.HorizontalAlignBinder01 = CallSite<Func<CallSite, object, XlHAlign, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, ResourceStringTable.LookupString(19835), typeof(Excel), new CSharpArgumentInfo[]
							{
								CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
								CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
							}));
						}
						// Cells[...] returns an object, so the assignment to the cell is
						// dispatched at run time through the cached site rather than through a
						// typed property.
						Excel.CellAlignBinders.HorizontalAlignBinder01.Target.Invoke(Excel.CellAlignBinders.HorizontalAlignBinder01, xlWorkSheet.Cells[angleRow, angleColumn + i], XlHAlign.xlHAlignCenter);
						if (Excel.CellAlignBinders.HorizontalAlignBinder02 == null)
						{
							Excel.CellAlignBinders.HorizontalAlignBinder02 = CallSite<Func<CallSite, object, XlHAlign, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, ResourceStringTable.LookupString(19835), typeof(Excel), new CSharpArgumentInfo[]
							{
								CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
								CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
							}));
						}
						Excel.CellAlignBinders.HorizontalAlignBinder02.Target.Invoke(Excel.CellAlignBinders.HorizontalAlignBinder02, xlWorkSheet.Cells[angleRow + 1, angleColumn + i], XlHAlign.xlHAlignCenter);
						if (Excel.CellAlignBinders.HorizontalAlignBinder03 == null)
						{
							Excel.CellAlignBinders.HorizontalAlignBinder03 = CallSite<Func<CallSite, object, XlHAlign, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, ResourceStringTable.LookupString(19835), typeof(Excel), new CSharpArgumentInfo[]
							{
								CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
								CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
							}));
						}
						Excel.CellAlignBinders.HorizontalAlignBinder03.Target.Invoke(Excel.CellAlignBinders.HorizontalAlignBinder03, xlWorkSheet.Cells[angleRow + 2, angleColumn + i], XlHAlign.xlHAlignCenter);
					}
					break;
				}
				case ListItem.ItemType.ASS_POS:
					xlWorkSheet.Cells[address.RowNumber + 6, column++] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19727));
					break;
				case ListItem.ItemType.CROSS_SECTION_IMAGES:
					// This heading goes through CenterText together with ViewHeight, unlike the
					// others. The column is not added to viewColumns, so AutoFit alone decides its
					// width.
					xlWorkSheet.Cells[address.RowNumber + 6, column++] = CenterText(mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19738)), ViewHeight);
					break;
				case ListItem.ItemType.FACE_AREA_GROSS:
					// Area and length headings use three rows: a shared title, a variant label and
					// a unit string. The unit string is the last of the three and is written as
					// is, without localization.
					xlWorkSheet.Cells[address.RowNumber + 6, column] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19759));
					xlWorkSheet.Cells[address.RowNumber + 7, column] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19772));
					// The same unit resource is used by all four face-area variants. Only the
					// second-row label separates gross from net and single values from sums.
					xlWorkSheet.Cells[address.RowNumber + 8, column++] = ResourceStringTable.LookupString(19912);
					break;
				// A sum variant differs from its single counterpart only in the second-row label;
				// it shares the first-row title with the single value.
				case ListItem.ItemType.FACE_AREA_GROSS_SUM:
					xlWorkSheet.Cells[address.RowNumber + 6, column] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19759));
					xlWorkSheet.Cells[address.RowNumber + 7, column] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19919));
					xlWorkSheet.Cells[address.RowNumber + 8, column++] = ResourceStringTable.LookupString(19912);
					break;
				case ListItem.ItemType.FACE_AREA_NETTO:
					xlWorkSheet.Cells[address.RowNumber + 6, column] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19759));
					xlWorkSheet.Cells[address.RowNumber + 7, column] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19933));
					xlWorkSheet.Cells[address.RowNumber + 8, column++] = ResourceStringTable.LookupString(19912);
					break;
				case ListItem.ItemType.FACE_AREA_NETTO_SUM:
					xlWorkSheet.Cells[address.RowNumber + 6, column] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19759));
					xlWorkSheet.Cells[address.RowNumber + 7, column] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19942));
					xlWorkSheet.Cells[address.RowNumber + 8, column++] = ResourceStringTable.LookupString(19912);
					break;
				case ListItem.ItemType.FINISH:
					xlWorkSheet.Cells[address.RowNumber + 6, column++] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19957));
					break;
				case ListItem.ItemType.NAME:
					xlWorkSheet.Cells[address.RowNumber + 6, column++] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19841));
					break;
				case ListItem.ItemType.CLASS_ATTR:
					xlWorkSheet.Cells[address.RowNumber + 6, column++] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19851));
					break;
				case ListItem.ItemType.HAS_CUTS:
					xlWorkSheet.Cells[address.RowNumber + 6, column++] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19860));
					break;
				case ListItem.ItemType.HAS_HOLES:
					xlWorkSheet.Cells[address.RowNumber + 6, column++] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19874));
					break;
				case ListItem.ItemType.LENGTH_GROSS:
					// Length headings follow the same three-row layout as the face areas. They
					// share the same second-row labels but use a different title and a different
					// unit string.
					xlWorkSheet.Cells[address.RowNumber + 6, column] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19891));
					xlWorkSheet.Cells[address.RowNumber + 7, column] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19772));
					xlWorkSheet.Cells[address.RowNumber + 8, column++] = ResourceStringTable.LookupString(19903);
					break;
				case ListItem.ItemType.LENGTH_GROSS_SUM:
					xlWorkSheet.Cells[address.RowNumber + 6, column] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19891));
					xlWorkSheet.Cells[address.RowNumber + 7, column] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19919));
					xlWorkSheet.Cells[address.RowNumber + 8, column++] = ResourceStringTable.LookupString(19903);
					break;
				case ListItem.ItemType.LENGTH_NETTO:
					xlWorkSheet.Cells[address.RowNumber + 6, column] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19891));
					xlWorkSheet.Cells[address.RowNumber + 7, column] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19933));
					xlWorkSheet.Cells[address.RowNumber + 8, column++] = ResourceStringTable.LookupString(19903);
					break;
				case ListItem.ItemType.LENGTH_NETTO_SUM:
					xlWorkSheet.Cells[address.RowNumber + 6, column] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19891));
					xlWorkSheet.Cells[address.RowNumber + 7, column] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19942));
					xlWorkSheet.Cells[address.RowNumber + 8, column++] = ResourceStringTable.LookupString(19903);
					break;
				case ListItem.ItemType.MATERIAL:
					xlWorkSheet.Cells[address.RowNumber + 6, column++] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19522));
					break;
				case ListItem.ItemType.PART_POS:
					xlWorkSheet.Cells[address.RowNumber + 6, column++] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19536));
					break;
				case ListItem.ItemType.PROFILE:
					xlWorkSheet.Cells[address.RowNumber + 6, column++] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19555));
					break;
				case ListItem.ItemType.SURFACE:
					// Surface, volume and weight headings use only two rows. The unit string sits
					// on the second row here, not the third.
					xlWorkSheet.Cells[address.RowNumber + 6, column] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19566));
					xlWorkSheet.Cells[address.RowNumber + 7, column++] = ResourceStringTable.LookupString(19912);
					break;
				case ListItem.ItemType.SURFACE_SUM:
					xlWorkSheet.Cells[address.RowNumber + 6, column] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19581));
					xlWorkSheet.Cells[address.RowNumber + 7, column++] = ResourceStringTable.LookupString(19912);
					break;
				case ListItem.ItemType.USER_DEFINED:
					// Takes the item's own name as is. It is the only heading text that does not
					// come from the resource table.
					xlWorkSheet.Cells[address.RowNumber + 6, column++] = listItem.name;
					break;
				case ListItem.ItemType.VOLUME:
					// Volume and its sum variant differ by the first-row title and share the same
					// unit string on the second row.
					xlWorkSheet.Cells[address.RowNumber + 6, column] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19466));
					xlWorkSheet.Cells[address.RowNumber + 7, column++] = ResourceStringTable.LookupString(19478);
					break;
				case ListItem.ItemType.VOLUME_SUM:
					xlWorkSheet.Cells[address.RowNumber + 6, column] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19485));
					xlWorkSheet.Cells[address.RowNumber + 7, column++] = ResourceStringTable.LookupString(19478);
					break;
				case ListItem.ItemType.WEIGHT:
					xlWorkSheet.Cells[address.RowNumber + 6, column] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19499));
					xlWorkSheet.Cells[address.RowNumber + 7, column++] = ResourceStringTable.LookupString(19511);
					break;
				case ListItem.ItemType.WEIGHT_SUM:
					xlWorkSheet.Cells[address.RowNumber + 6, column] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19514));
					xlWorkSheet.Cells[address.RowNumber + 7, column++] = ResourceStringTable.LookupString(19511);
					break;
				// Each view case fills exactly one column. It centers three cells, from the row
				// above the first heading row down to the second heading row, then writes three
				// rows of text.
				case ListItem.ItemType.VIEW_TOP_START:
					// The column is captured before the counter is raised, so the cells below and
					// the entry added to viewColumns all refer to this view's column.
					viewColumn = column;
					if (Excel.CellAlignBinders.HorizontalAlignBinder04 == null)
					{
						Excel.CellAlignBinders.HorizontalAlignBinder04 = CallSite<Func<CallSite, object, XlHAlign, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, ResourceStringTable.LookupString(19835), typeof(Excel), new CSharpArgumentInfo[]
						{
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
						}));
					}
					// Centers one row above the usual first heading row, at offset 5. That row
					// receives no text from this method.
					Excel.CellAlignBinders.HorizontalAlignBinder04.Target.Invoke(Excel.CellAlignBinders.HorizontalAlignBinder04, xlWorkSheet.Cells[address.RowNumber + 5, viewColumn], XlHAlign.xlHAlignCenter);
					if (Excel.CellAlignBinders.HorizontalAlignBinder05 == null)
					{
						Excel.CellAlignBinders.HorizontalAlignBinder05 = CallSite<Func<CallSite, object, XlHAlign, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, ResourceStringTable.LookupString(19835), typeof(Excel), new CSharpArgumentInfo[]
						{
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
						}));
					}
					Excel.CellAlignBinders.HorizontalAlignBinder05.Target.Invoke(Excel.CellAlignBinders.HorizontalAlignBinder05, xlWorkSheet.Cells[address.RowNumber + 6, viewColumn], XlHAlign.xlHAlignCenter);
					if (Excel.CellAlignBinders.HorizontalAlignBinder06 == null)
					{
						Excel.CellAlignBinders.HorizontalAlignBinder06 = CallSite<Func<CallSite, object, XlHAlign, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, ResourceStringTable.LookupString(19835), typeof(Excel), new CSharpArgumentInfo[]
						{
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
						}));
					}
					Excel.CellAlignBinders.HorizontalAlignBinder06.Target.Invoke(Excel.CellAlignBinders.HorizontalAlignBinder06, xlWorkSheet.Cells[address.RowNumber + 7, viewColumn], XlHAlign.xlHAlignCenter);
					// A START view uses the same third-row resource as the first and third angle
					// columns.
					viewLabel = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19815));
					// Every view column shares this first-row title. Only the second row names the
					// view direction, and the third row marks start or end.
					xlWorkSheet.Cells[address.RowNumber + 6, viewColumn] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19656));
					// The view direction label comes from the helper in Tools for the scan type.
					// It is then passed through localization like the fixed strings.
					xlWorkSheet.Cells[address.RowNumber + 7, viewColumn] = mainForm.CSLocalization.GetText(Tools.GetViewLabelByType(ViewScanType.Top));
					xlWorkSheet.Cells[address.RowNumber + 8, viewColumn] = viewLabel;
					// Adds the same value as viewColumn. Its width is set later, after AutoFit has
					// run.
					viewColumns.Add(column);
					column++;
					break;
				// An END view differs from the START view above only in its third-row resource and
				// in which cached call sites it uses.
				case ListItem.ItemType.VIEW_TOP_END:
					viewColumn = column;
					if (Excel.CellAlignBinders.HorizontalAlignBinder07 == null)
					{
						Excel.CellAlignBinders.HorizontalAlignBinder07 = CallSite<Func<CallSite, object, XlHAlign, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, ResourceStringTable.LookupString(19835), typeof(Excel), new CSharpArgumentInfo[]
						{
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
						}));
					}
					Excel.CellAlignBinders.HorizontalAlignBinder07.Target.Invoke(Excel.CellAlignBinders.HorizontalAlignBinder07, xlWorkSheet.Cells[address.RowNumber + 5, viewColumn], XlHAlign.xlHAlignCenter);
					if (Excel.CellAlignBinders.HorizontalAlignBinder08 == null)
					{
						Excel.CellAlignBinders.HorizontalAlignBinder08 = CallSite<Func<CallSite, object, XlHAlign, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, ResourceStringTable.LookupString(19835), typeof(Excel), new CSharpArgumentInfo[]
						{
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
						}));
					}
					Excel.CellAlignBinders.HorizontalAlignBinder08.Target.Invoke(Excel.CellAlignBinders.HorizontalAlignBinder08, xlWorkSheet.Cells[address.RowNumber + 6, viewColumn], XlHAlign.xlHAlignCenter);
					if (Excel.CellAlignBinders.HorizontalAlignBinder09 == null)
					{
						Excel.CellAlignBinders.HorizontalAlignBinder09 = CallSite<Func<CallSite, object, XlHAlign, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, ResourceStringTable.LookupString(19835), typeof(Excel), new CSharpArgumentInfo[]
						{
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
						}));
					}
					Excel.CellAlignBinders.HorizontalAlignBinder09.Target.Invoke(Excel.CellAlignBinders.HorizontalAlignBinder09, xlWorkSheet.Cells[address.RowNumber + 7, viewColumn], XlHAlign.xlHAlignCenter);
					viewLabel = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19824));
					xlWorkSheet.Cells[address.RowNumber + 6, viewColumn] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19656));
					xlWorkSheet.Cells[address.RowNumber + 7, viewColumn] = mainForm.CSLocalization.GetText(Tools.GetViewLabelByType(ViewScanType.Top));
					xlWorkSheet.Cells[address.RowNumber + 8, viewColumn] = viewLabel;
					viewColumns.Add(column);
					column++;
					break;
				// The front, bottom and back cases repeat the top pattern with their own scan type
				// and their own three cached call sites each.
				case ListItem.ItemType.VIEW_FRONT_START:
					viewColumn = column;
					if (Excel.CellAlignBinders.HorizontalAlignBinder10 == null)
					{
						Excel.CellAlignBinders.HorizontalAlignBinder10 = CallSite<Func<CallSite, object, XlHAlign, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, ResourceStringTable.LookupString(19835), typeof(Excel), new CSharpArgumentInfo[]
						{
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
						}));
					}
					Excel.CellAlignBinders.HorizontalAlignBinder10.Target.Invoke(Excel.CellAlignBinders.HorizontalAlignBinder10, xlWorkSheet.Cells[address.RowNumber + 5, viewColumn], XlHAlign.xlHAlignCenter);
					if (Excel.CellAlignBinders.HorizontalAlignBinder11 == null)
					{
						Excel.CellAlignBinders.HorizontalAlignBinder11 = CallSite<Func<CallSite, object, XlHAlign, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, ResourceStringTable.LookupString(19835), typeof(Excel), new CSharpArgumentInfo[]
						{
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
						}));
					}
					Excel.CellAlignBinders.HorizontalAlignBinder11.Target.Invoke(Excel.CellAlignBinders.HorizontalAlignBinder11, xlWorkSheet.Cells[address.RowNumber + 6, viewColumn], XlHAlign.xlHAlignCenter);
					if (Excel.CellAlignBinders.HorizontalAlignBinder12 == null)
					{
						Excel.CellAlignBinders.HorizontalAlignBinder12 = CallSite<Func<CallSite, object, XlHAlign, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, ResourceStringTable.LookupString(19835), typeof(Excel), new CSharpArgumentInfo[]
						{
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
						}));
					}
					Excel.CellAlignBinders.HorizontalAlignBinder12.Target.Invoke(Excel.CellAlignBinders.HorizontalAlignBinder12, xlWorkSheet.Cells[address.RowNumber + 7, viewColumn], XlHAlign.xlHAlignCenter);
					viewLabel = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19815));
					xlWorkSheet.Cells[address.RowNumber + 6, viewColumn] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19656));
					xlWorkSheet.Cells[address.RowNumber + 7, viewColumn] = mainForm.CSLocalization.GetText(Tools.GetViewLabelByType(ViewScanType.Front));
					xlWorkSheet.Cells[address.RowNumber + 8, viewColumn] = viewLabel;
					viewColumns.Add(column);
					column++;
					break;
				case ListItem.ItemType.VIEW_FRONT_END:
					viewColumn = column;
					if (Excel.CellAlignBinders.HorizontalAlignBinder13 == null)
					{
						Excel.CellAlignBinders.HorizontalAlignBinder13 = CallSite<Func<CallSite, object, XlHAlign, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, ResourceStringTable.LookupString(19835), typeof(Excel), new CSharpArgumentInfo[]
						{
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
						}));
					}
					Excel.CellAlignBinders.HorizontalAlignBinder13.Target.Invoke(Excel.CellAlignBinders.HorizontalAlignBinder13, xlWorkSheet.Cells[address.RowNumber + 5, viewColumn], XlHAlign.xlHAlignCenter);
					if (Excel.CellAlignBinders.HorizontalAlignBinder14 == null)
					{
						Excel.CellAlignBinders.HorizontalAlignBinder14 = CallSite<Func<CallSite, object, XlHAlign, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, ResourceStringTable.LookupString(19835), typeof(Excel), new CSharpArgumentInfo[]
						{
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
						}));
					}
					Excel.CellAlignBinders.HorizontalAlignBinder14.Target.Invoke(Excel.CellAlignBinders.HorizontalAlignBinder14, xlWorkSheet.Cells[address.RowNumber + 6, viewColumn], XlHAlign.xlHAlignCenter);
					if (Excel.CellAlignBinders.HorizontalAlignBinder15 == null)
					{
						Excel.CellAlignBinders.HorizontalAlignBinder15 = CallSite<Func<CallSite, object, XlHAlign, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, ResourceStringTable.LookupString(19835), typeof(Excel), new CSharpArgumentInfo[]
						{
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
						}));
					}
					Excel.CellAlignBinders.HorizontalAlignBinder15.Target.Invoke(Excel.CellAlignBinders.HorizontalAlignBinder15, xlWorkSheet.Cells[address.RowNumber + 7, viewColumn], XlHAlign.xlHAlignCenter);
					viewLabel = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19824));
					xlWorkSheet.Cells[address.RowNumber + 6, viewColumn] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19656));
					xlWorkSheet.Cells[address.RowNumber + 7, viewColumn] = mainForm.CSLocalization.GetText(Tools.GetViewLabelByType(ViewScanType.Front));
					xlWorkSheet.Cells[address.RowNumber + 8, viewColumn] = viewLabel;
					viewColumns.Add(column);
					column++;
					break;
				// Bottom view start, with the same layout as the other START cases.
				case ListItem.ItemType.VIEW_BOTTOM_START:
					viewColumn = column;
					if (Excel.CellAlignBinders.HorizontalAlignBinder16 == null)
					{
						Excel.CellAlignBinders.HorizontalAlignBinder16 = CallSite<Func<CallSite, object, XlHAlign, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, ResourceStringTable.LookupString(19835), typeof(Excel), new CSharpArgumentInfo[]
						{
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
						}));
					}
					Excel.CellAlignBinders.HorizontalAlignBinder16.Target.Invoke(Excel.CellAlignBinders.HorizontalAlignBinder16, xlWorkSheet.Cells[address.RowNumber + 5, viewColumn], XlHAlign.xlHAlignCenter);
					if (Excel.CellAlignBinders.HorizontalAlignBinder17 == null)
					{
						Excel.CellAlignBinders.HorizontalAlignBinder17 = CallSite<Func<CallSite, object, XlHAlign, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, ResourceStringTable.LookupString(19835), typeof(Excel), new CSharpArgumentInfo[]
						{
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
						}));
					}
					Excel.CellAlignBinders.HorizontalAlignBinder17.Target.Invoke(Excel.CellAlignBinders.HorizontalAlignBinder17, xlWorkSheet.Cells[address.RowNumber + 6, viewColumn], XlHAlign.xlHAlignCenter);
					if (Excel.CellAlignBinders.HorizontalAlignBinder18 == null)
					{
						Excel.CellAlignBinders.HorizontalAlignBinder18 = CallSite<Func<CallSite, object, XlHAlign, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, ResourceStringTable.LookupString(19835), typeof(Excel), new CSharpArgumentInfo[]
						{
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
						}));
					}
					Excel.CellAlignBinders.HorizontalAlignBinder18.Target.Invoke(Excel.CellAlignBinders.HorizontalAlignBinder18, xlWorkSheet.Cells[address.RowNumber + 7, viewColumn], XlHAlign.xlHAlignCenter);
					viewLabel = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19815));
					xlWorkSheet.Cells[address.RowNumber + 6, viewColumn] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19656));
					xlWorkSheet.Cells[address.RowNumber + 7, viewColumn] = mainForm.CSLocalization.GetText(Tools.GetViewLabelByType(ViewScanType.Bottom));
					xlWorkSheet.Cells[address.RowNumber + 8, viewColumn] = viewLabel;
					viewColumns.Add(column);
					column++;
					break;
				case ListItem.ItemType.VIEW_BOTTOM_END:
					viewColumn = column;
					if (Excel.CellAlignBinders.HorizontalAlignBinder19 == null)
					{
						Excel.CellAlignBinders.HorizontalAlignBinder19 = CallSite<Func<CallSite, object, XlHAlign, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, ResourceStringTable.LookupString(19835), typeof(Excel), new CSharpArgumentInfo[]
						{
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
						}));
					}
					Excel.CellAlignBinders.HorizontalAlignBinder19.Target.Invoke(Excel.CellAlignBinders.HorizontalAlignBinder19, xlWorkSheet.Cells[address.RowNumber + 5, viewColumn], XlHAlign.xlHAlignCenter);
					if (Excel.CellAlignBinders.HorizontalAlignBinder20 == null)
					{
						Excel.CellAlignBinders.HorizontalAlignBinder20 = CallSite<Func<CallSite, object, XlHAlign, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, ResourceStringTable.LookupString(19835), typeof(Excel), new CSharpArgumentInfo[]
						{
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
						}));
					}
					Excel.CellAlignBinders.HorizontalAlignBinder20.Target.Invoke(Excel.CellAlignBinders.HorizontalAlignBinder20, xlWorkSheet.Cells[address.RowNumber + 6, viewColumn], XlHAlign.xlHAlignCenter);
					if (Excel.CellAlignBinders.HorizontalAlignBinder21 == null)
					{
						Excel.CellAlignBinders.HorizontalAlignBinder21 = CallSite<Func<CallSite, object, XlHAlign, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, ResourceStringTable.LookupString(19835), typeof(Excel), new CSharpArgumentInfo[]
						{
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
						}));
					}
					Excel.CellAlignBinders.HorizontalAlignBinder21.Target.Invoke(Excel.CellAlignBinders.HorizontalAlignBinder21, xlWorkSheet.Cells[address.RowNumber + 7, viewColumn], XlHAlign.xlHAlignCenter);
					viewLabel = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19824));
					xlWorkSheet.Cells[address.RowNumber + 6, viewColumn] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19656));
					xlWorkSheet.Cells[address.RowNumber + 7, viewColumn] = mainForm.CSLocalization.GetText(Tools.GetViewLabelByType(ViewScanType.Bottom));
					xlWorkSheet.Cells[address.RowNumber + 8, viewColumn] = viewLabel;
					viewColumns.Add(column);
					column++;
					break;
				// Back view start, with the same layout as the other START cases.
				case ListItem.ItemType.VIEW_BACK_START:
					viewColumn = column;
					if (Excel.CellAlignBinders.HorizontalAlignBinder22 == null)
					{
						Excel.CellAlignBinders.HorizontalAlignBinder22 = CallSite<Func<CallSite, object, XlHAlign, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, ResourceStringTable.LookupString(19835), typeof(Excel), new CSharpArgumentInfo[]
						{
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
						}));
					}
					Excel.CellAlignBinders.HorizontalAlignBinder22.Target.Invoke(Excel.CellAlignBinders.HorizontalAlignBinder22, xlWorkSheet.Cells[address.RowNumber + 5, viewColumn], XlHAlign.xlHAlignCenter);
					if (Excel.CellAlignBinders.HorizontalAlignBinder23 == null)
					{
						Excel.CellAlignBinders.HorizontalAlignBinder23 = CallSite<Func<CallSite, object, XlHAlign, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, ResourceStringTable.LookupString(19835), typeof(Excel), new CSharpArgumentInfo[]
						{
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
						}));
					}
					Excel.CellAlignBinders.HorizontalAlignBinder23.Target.Invoke(Excel.CellAlignBinders.HorizontalAlignBinder23, xlWorkSheet.Cells[address.RowNumber + 6, viewColumn], XlHAlign.xlHAlignCenter);
					if (Excel.CellAlignBinders.HorizontalAlignBinder24 == null)
					{
						Excel.CellAlignBinders.HorizontalAlignBinder24 = CallSite<Func<CallSite, object, XlHAlign, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, ResourceStringTable.LookupString(19835), typeof(Excel), new CSharpArgumentInfo[]
						{
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
						}));
					}
					Excel.CellAlignBinders.HorizontalAlignBinder24.Target.Invoke(Excel.CellAlignBinders.HorizontalAlignBinder24, xlWorkSheet.Cells[address.RowNumber + 7, viewColumn], XlHAlign.xlHAlignCenter);
					viewLabel = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19815));
					xlWorkSheet.Cells[address.RowNumber + 6, viewColumn] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19656));
					xlWorkSheet.Cells[address.RowNumber + 7, viewColumn] = mainForm.CSLocalization.GetText(Tools.GetViewLabelByType(ViewScanType.Back));
					xlWorkSheet.Cells[address.RowNumber + 8, viewColumn] = viewLabel;
					viewColumns.Add(column);
					column++;
					break;
				case ListItem.ItemType.VIEW_BACK_END:
					viewColumn = column;
					if (Excel.CellAlignBinders.HorizontalAlignBinder25 == null)
					{
						Excel.CellAlignBinders.HorizontalAlignBinder25 = CallSite<Func<CallSite, object, XlHAlign, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, ResourceStringTable.LookupString(19835), typeof(Excel), new CSharpArgumentInfo[]
						{
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
						}));
					}
					Excel.CellAlignBinders.HorizontalAlignBinder25.Target.Invoke(Excel.CellAlignBinders.HorizontalAlignBinder25, xlWorkSheet.Cells[address.RowNumber + 5, viewColumn], XlHAlign.xlHAlignCenter);
					if (Excel.CellAlignBinders.HorizontalAlignBinder26 == null)
					{
						Excel.CellAlignBinders.HorizontalAlignBinder26 = CallSite<Func<CallSite, object, XlHAlign, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, ResourceStringTable.LookupString(19835), typeof(Excel), new CSharpArgumentInfo[]
						{
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
						}));
					}
					Excel.CellAlignBinders.HorizontalAlignBinder26.Target.Invoke(Excel.CellAlignBinders.HorizontalAlignBinder26, xlWorkSheet.Cells[address.RowNumber + 6, viewColumn], XlHAlign.xlHAlignCenter);
					if (Excel.CellAlignBinders.HorizontalAlignBinder27 == null)
					{
						Excel.CellAlignBinders.HorizontalAlignBinder27 = CallSite<Func<CallSite, object, XlHAlign, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, ResourceStringTable.LookupString(19835), typeof(Excel), new CSharpArgumentInfo[]
						{
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
							CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
						}));
					}
					Excel.CellAlignBinders.HorizontalAlignBinder27.Target.Invoke(Excel.CellAlignBinders.HorizontalAlignBinder27, xlWorkSheet.Cells[address.RowNumber + 7, viewColumn], XlHAlign.xlHAlignCenter);
					viewLabel = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19824));
					xlWorkSheet.Cells[address.RowNumber + 6, viewColumn] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19656));
					xlWorkSheet.Cells[address.RowNumber + 7, viewColumn] = mainForm.CSLocalization.GetText(Tools.GetViewLabelByType(ViewScanType.Back));
					xlWorkSheet.Cells[address.RowNumber + 8, viewColumn] = viewLabel;
					viewColumns.Add(column);
					column++;
					break;
				// A single-row heading like the other plain text columns.
				case ListItem.ItemType.PART_PHASE:
					xlWorkSheet.Cells[address.RowNumber + 6, column++] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19666));
					break;
				}
			}
			// Now 7. Combined with the reset below, the centered range in the next steps covers
			// rows 8 and 9.
			headerRow++;
			// From here on every address-relative row is counted from 1. For example, RowNumber +
			// 6 is row 7, whatever offset the loop used.
			address.RowNumber = 1;
			// The column counter is one past the last filled column, so this letter lies two past
			// the last heading. For example, three headings leave column = 4, and 65 + 4 = 69,
			// which is 'E', while the last heading is in 'C'.
			endColumn = (char)(65 + column);
			// Same value as endColumn. This one serves as the right edge for bolding and for the
			// ranges passed to DrawHeaderBandEdge.
			lastColumn = (char)(65 + column);
			// Bolds the first heading row, row 7, from 'A' to lastColumn. In the three-heading
			// example that is A7:E7.
			xlWorkSheet.Range[new ColumnAddress(address.RowNumber + 6, 65).ToString(), new ColumnAddress(address.RowNumber + 6, lastColumn).ToString()].Font.Bold = true;
			// Centers rows 8 and 9 from 'A' to endColumn. These ranges are built from the reset
			// row base, not from the offset used inside the loop.
			xlWorkSheet.Range[new ColumnAddress(address.RowNumber + headerRow, firstColumn).ToString(), new ColumnAddress(address.RowNumber + headerRow + 1, endColumn).ToString()].HorizontalAlignment = XlHAlign.xlHAlignCenter;
			// Fixed title cells: labels in column A, rows 3 and 5. Each label has a second
			// resource string appended to it.
			xlWorkSheet.Cells[address.RowNumber + 2, 1] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19679)) + ResourceStringTable.LookupString(17163);
			xlWorkSheet.Cells[address.RowNumber + 4, 1] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19688)) + ResourceStringTable.LookupString(17163);
			xlWorkSheet.Cells[address.RowNumber + 2, 8] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19704)) + ResourceStringTable.LookupString(17163);
			xlWorkSheet.Cells[address.RowNumber + 3, 8] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19586)) + ResourceStringTable.LookupString(17163);
			// The date goes next to the row-3 label in column I, in the current culture's short
			// date format.
			xlWorkSheet.Cells[address.RowNumber + 2, 9] = DateTime.Now.Date.ToShortDateString();
			// This is a second read of the clock. Around midnight, the time written below can
			// belong to a later day than the date above.
			// The time is formatted with a pattern string taken from the resource table.
			xlWorkSheet.Cells[address.RowNumber + 3, 9] = DateTime.Now.ToString(ResourceStringTable.LookupString(19596));
			// Width for the view columns: the fraction returned for ViewHeight, scaled by 0.48.
			double imageColumnWidth = GetImageWidthFraction(ViewHeight) * 0.48;
			// AutoFit runs on all columns before the view widths are set. If the order were
			// reversed, AutoFit would replace the fixed widths of the view columns.
			xlWorkSheet.Columns.AutoFit();
			// Each recorded view column receives the same width, so views in different directions
			// stay the same size.
			foreach (int viewColumnIndex in viewColumns)
			{
				// A separate cached call site, because the value here is a double rather than an
				// alignment constant. Unlike the alignment sites, the argument is not marked as a
				// constant.
				if (Excel.CellAlignBinders.NumericValueBinder == null)
				{
					Excel.CellAlignBinders.NumericValueBinder = CallSite<Func<CallSite, object, double, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, ResourceStringTable.LookupString(19602), typeof(Excel), new CSharpArgumentInfo[]
					{
						CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
						CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null)
					}));
				}
				// Sets the member named by the resource table on the whole column object.
				// Type.Missing fills the second indexer argument of Columns.
				Excel.CellAlignBinders.NumericValueBinder.Target.Invoke(Excel.CellAlignBinders.NumericValueBinder, xlWorkSheet.Columns[viewColumnIndex, Type.Missing], imageColumnWidth);
			}
			// Title text in column C of row 2. The next line bolds the same cell.
			xlWorkSheet.Cells[address.RowNumber + 1, 3] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19614));
			// Character code 67 is 'C', so this range is the single cell C2 that was just written.
			xlWorkSheet.Range[new ColumnAddress(address.RowNumber + 1, 67).ToString(), Type.Missing].Font.Bold = true;
			// Keeps the part of the model name before its first dot, so "plant.db" gives "plant".
			// If the name has no dot, IndexOf returns -1 and Remove throws
			// ArgumentOutOfRangeException.
			xlWorkSheet.Cells[address.RowNumber + 2, 3] = modelName.Remove(modelName.IndexOf('.'));
			// Project number next to the row-5 label.
			xlWorkSheet.Cells[address.RowNumber + 4, 3] = model.GetProjectInfo().ProjectNumber;
			// These note cells use fixed rows 3 to 5 in column K ('K' is column 11), not rows
			// counted from address. Each one is written only when its option applies.
			if (defaultMaterial != "")
			{
				// The note is assembled from a localized label, the material with the same
				// resource string on both sides, a second localized label and a closing resource
				// string.
				xlWorkSheet.Cells[3, 11] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(20289)) + ResourceStringTable.LookupString(16491) + defaultMaterial + ResourceStringTable.LookupString(16491) + mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(20312)) + ResourceStringTable.LookupString(16530);
			}
			// Written only when angle shapes are turned off. It uses the same framing strings as
			// the material note but has no value of its own.
			if (!showAngleShapes)
			{
				xlWorkSheet.Cells[4, 11] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(20340)) + ResourceStringTable.LookupString(16491) + mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(20312)) + ResourceStringTable.LookupString(16530);
			}
			// Written only when the exceptRectangle flag is set, with the same framing as the note
			// above.
			if (exceptRectangle)
			{
				xlWorkSheet.Cells[5, 11] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(20243)) + ResourceStringTable.LookupString(16491) + mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(20312)) + ResourceStringTable.LookupString(16530);
			}
			// Overwrites the cell at row 5, column A, that was written earlier with an appended
			// resource string. The plain localized label is what remains.
			xlWorkSheet.Cells[address.RowNumber + 4, 1] = mainForm.CSLocalization.GetText(ResourceStringTable.LookupString(19688));
			// Writes the same project number into the same cell again, which leaves the result of
			// the earlier write unchanged.
			xlWorkSheet.Cells[address.RowNumber + 4, 3] = model.GetProjectInfo().ProjectNumber;
			// Top edge along row 7 from 'A' to two letters before lastColumn, which is the last
			// heading column. With three headings that is A7:C7.
			DrawHeaderBandEdge(HeaderBandEdge.Top, new ColumnAddress(address.RowNumber + 6, 65).ToString(), new ColumnAddress(address.RowNumber + 6, lastColumn - 2).ToString());
			// Bottom edge along row 1 + 7 + 1 = 9, over the same column span as the top edge.
			DrawHeaderBandEdge(HeaderBandEdge.Bottom, new ColumnAddress(address.RowNumber + headerRow + 1, 65).ToString(), new ColumnAddress(address.RowNumber + headerRow + 1, lastColumn - 2).ToString());
		}
	}
}
