/*
 * Filters BeamParameters by the plate and beam export flags and by cut or notch operations at
 * their ends, then sorts them and groups them into BeamParametersByGroup. Grouping is either by
 * the comparer's first sort criterion or one part per group. GroupBeamsByKey applies the filter
 * through List.FindAll; it narrows the shared PropertyComparer after the outer sort so that the
 * comparer then orders parts inside each group. Worksheet output goes through late-bound COM calls
 * built on the C# runtime binder, with member names taken from the resource string table. A cell
 * writer maps a selected item to its column, an image paste is retried once, and a running maximum
 * of image cell height plus a changed flag are kept in fields.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using System.Drawing.Drawing2D;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Filtering;
using Tekla.Structures.Filtering.Categories;
using System.Runtime.Remoting.Contexts;
using System.Threading;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;


namespace BranoTec
{
        public partial class Excel
        {

            /// <summary>
            /// Fills BeamParametersByGroup with the parts that match the selection and returns the
            /// number of those parts, not the number of groups. The option argument is not read;
            /// groupByFirst decides the mode.
            /// </summary>
            private int GroupBeamsByKey(List<BeamParameters> beams, bool option)
            {
                // FindAll returns a new list, so the sort below reorders only the filtered copy
                // and never the caller's list.
                beams = beams.FindAll(MatchesSelection);
                BeamParametersByGroup = new Dictionary<string, List<BeamParameters>>();
                PropertyComparer comparer = new PropertyComparer();
                beams.Sort(comparer);
                // In this mode each part goes into the list for its first-criterion value, so each
                // group keeps the order of the full sort.
                if (groupByFirst)
                {
                    foreach (var bpr in beams)
                    {
                        var type = GetSortCriteriumValue(bpr);
                        if (BeamParametersByGroup.ContainsKey(type))
                        {
                            BeamParametersByGroup[type].Add(bpr);
                        }
                        else
                        {
                            BeamParametersByGroup.Add(type, new List<BeamParameters>());
                            BeamParametersByGroup[type].Add(bpr);
                        }
                    }
                    // The comparer is changed in place, so this must come after the outer sort;
                    // later sorts compare only the remaining criteria.
                    comparer.RemoveFirstCriterium();
                    foreach (var kvp in BeamParametersByGroup)
                    {
                        if (kvp.Value != null)
                        {
                            kvp.Value.Sort(comparer);
                        }
                    }
                }
                else
                {
                    // In this mode each part gets its own group, keyed by its position as a
                    // string; three parts give keys "0", "1" and "2", one part each.
                    int ij = 0;
                    foreach (var bpr in beams)
                    {
                        BeamParametersByGroup.Add(ij.ToString(), new List<BeamParameters>());
                        BeamParametersByGroup[ij.ToString()].Add(bpr);
                        ij++;
                    }
                }
                return beams.Count;
            }

            private bool MatchesSelection(BeamParameters beam)
            {
                bool result = true;
                result &= IsExportable(beam);
                // Both selections come from the same call, and both ends are checked, so a part
                // passes when either its begin or its end matches.
                result &= MatchesOperationSelection(beam, GetPartOperationTypeByCutSelection(ReportBuilder.RowLimit), GetPartOperationTypeByCutSelection(ReportBuilder.RowLimit), true, true);
                return result;
            }

            private bool IsExportable(BeamParameters beam)
            {
                // With both flags set, every part passes; with only exportPlates, only parts whose
                // isPlate is true pass; with only exportBeamsAndCols, only those whose isPlate is
                // false pass; with neither flag, nothing passes.
                bool result = false;
                if (exportPlates && exportBeamsAndCols)
                {
                    result = true;
                }
                else if (exportPlates)
                {
                    if (beam.properties.isPlate == true)
                    {
                        result = true;
                    }
                }
                else
                {
                    if (exportBeamsAndCols)
                    {
                        if (beam.properties.isPlate == false)
                        {
                            result = true;
                        }
                    
                    }
                }
                return result;
            }

            private bool MatchesOperationSelection(BeamParameters beam, PartOperationSelectionTypes beginSelection, PartOperationSelectionTypes endSelection, bool checkBegin, bool checkEnd)
            {
                bool result = false;
                bool beginMatches = false;
                bool endMatches = false;
                bool hasBeginOperation = false;
                bool hasEndOperation = false;
                bool cutAtBegin = false;
                bool cutAtEnd = false;
                bool notchAtBegin = false;
                bool notchAtEnd = false;

                // Runs before PartOperationUDAParameters is read, so the interpreters below see
                // this beam's values.
                beam.LoadBeamUDAAnglesParameters();
                PartOperationUDAParameters operationParameters = beam.PartOperationUDAParameters;

                PartSawingUDAParametersInterpreter sawing = new PartSawingUDAParametersInterpreter(operationParameters.SawBevelCutAngleParameters);
                if (sawing.HasSawCutAtBegin || sawing.HasBevelCutAtBegin) cutAtBegin = true;
                if (sawing.HasSawCutAtEnd || sawing.HasBevelCutAtEnd) cutAtEnd = true;

                PartNotchingUDAParametersInterpreter notching = new PartNotchingUDAParametersInterpreter(operationParameters.NotchDimensionParamaters);
                if (notching.NotchAtTopBegin || notching.NotchAtBottomBegin) notchAtBegin = true;
                if (notching.NotchAtTopEnd || notching.NotchAtBottomEnd) notchAtEnd = true;

                // An end counts as having an operation if it has a saw cut, a bevel cut, or a top
                // or bottom notch there.
                hasBeginOperation |= cutAtBegin;
                hasBeginOperation |= notchAtBegin;
                hasEndOperation |= cutAtEnd;
                hasEndOperation |= notchAtEnd;


                // A selection value other than the three handled here leaves that end's match
                // false.
                if (beginSelection == PartOperationSelectionTypes.AllParts)
                    beginMatches = true;
                else if (beginSelection == PartOperationSelectionTypes.PartsWithOperation)
                    beginMatches |= hasBeginOperation;
                else if (beginSelection == PartOperationSelectionTypes.PartsWithoutOperation)
                    beginMatches |= !hasBeginOperation;

                if (endSelection == PartOperationSelectionTypes.AllParts)
                    endMatches = true;
                else if (endSelection == PartOperationSelectionTypes.PartsWithOperation)
                    endMatches |= hasEndOperation;
                else if (endSelection == PartOperationSelectionTypes.PartsWithoutOperation)
                    endMatches |= !hasEndOperation;

                // The result is the OR of the checked ends; with neither end checked it is false.
                // For example, with PartsWithOperation and a notch only at the end, begin is false
                // and end is true, so the part passes when checkEnd is set.
                if (checkBegin)
                    result |= beginMatches;

                if (checkEnd)
                    result |= endMatches;



                return result;
            }

            /// <summary>
            /// Makes at most two attempts 800 ms apart; if the second attempt also fails, the
            /// exception is swallowed, and the cell is left without the image and with no error
            /// raised.
            /// </summary>
            private void ExportImageWithRetry(Bitmap image, Range range)
            {
                try
                {
                    PasteBitmapToRange(image, range);
                }
                catch
                {
                    Thread.Sleep(800);
                    try
                    {
                        PasteBitmapToRange(image, range);
                    }
                    catch { }
                }
            }
            private void UpdateHeightOfImageCells(float height)
            {
                // Keeps the largest height seen, so a smaller value never lowers it; the flag
                // records that at least one value was given.
                heightOfImageCellsMaximalValue = Math.Max(heightOfImageCellsMaximalValue, height);
                heightOfImageCellsValueChanged = true;
            }
            private void WriteFormattedCell(ListItem.ItemType itemType, object value, int row, int shiftAfterColumn, bool drawTopBorder)
            {
                // Excel columns are 1-based, so the item's list index is shifted by one; itemType
                // is expected to be in selectedItems.
                int position = selectedItems.IndexOf(itemType) + 1;
                int offset = 0;
                // Columns after shiftAfterColumn move right by three. For example, index 4 gives
                // position 5: with shiftAfterColumn 3 the column is 8, and with shiftAfterColumn 5
                // it stays 5.
                if (shiftAfterColumn < position)
                    offset = 3;
                int column = position + offset;
                // The value is written as a rounded length string, whatever type it comes in as.
                xlWorkSheet.Cells[row, column] = Precision.GetRoundedValueString(value, PrecisionTypes.Length);
                object cell = xlWorkSheet.Cells[row, column];
                SetComMember(cell, ResourceStringTable.LookupString(19835), Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignLeft);
                if (drawTopBorder)
                {
                    // A chain of late-bound member lookups, ending in an index by xlEdgeTop,
                    // reaches the object that is given the black OLE color.
                    object cellPart = GetComMember(cell, ResourceStringTable.LookupString(20374), false);
                    object borders = GetComMember(cellPart, ResourceStringTable.LookupString(20371), true);
                    object border = GetComIndex(borders, Microsoft.Office.Interop.Excel.XlBordersIndex.xlEdgeTop);
                    SetComMember(border, ResourceStringTable.LookupString(20365), System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.Black));
                }
            }

            /// <summary>
            /// Builds a runtime-binder get-member call site on each call; the ResultIndexed flag
            /// lets the returned object be indexed by a following binder call, as
            /// WriteFormattedCell does.
            /// </summary>
            private static object GetComMember(object target, string name, bool resultIndexed)
            {
                CallSite<Func<CallSite, object, object>> site = CallSite<Func<CallSite, object, object>>.Create(
                    Microsoft.CSharp.RuntimeBinder.Binder.GetMember(resultIndexed ? CSharpBinderFlags.ResultIndexed : CSharpBinderFlags.None, name, typeof(Excel),
                        new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                return site.Target(site, target);
            }

            private static object GetComIndex<T>(object target, T index)
            {
                // The target is bound by its runtime type, while the index is bound by its
                // compile-time type T, so an enum index such as XlBordersIndex is passed as that
                // enum.
                CallSite<Func<CallSite, object, T, object>> site = CallSite<Func<CallSite, object, T, object>>.Create(
                    Microsoft.CSharp.RuntimeBinder.Binder.GetIndex(CSharpBinderFlags.None, typeof(Excel),
                        new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null) }));
                return site.Target(site, target, index);
            }

            /// <summary>
            /// Sets a member by name through the runtime binder, passing the value with its
            /// compile-time type T; the call site's return value is discarded.
            /// </summary>
            private static void SetComMember<T>(object target, string name, T value)
            {
                CallSite<Func<CallSite, object, T, object>> site = CallSite<Func<CallSite, object, T, object>>.Create(
                    Microsoft.CSharp.RuntimeBinder.Binder.SetMember(CSharpBinderFlags.None, name, typeof(Excel),
                        new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null) }));
                site.Target(site, target, value);
            }

            public enum ActionWithListType
            {
                USE,
                IGNORE,
                LIMIT
            }
        }
}
