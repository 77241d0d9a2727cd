/*
 * Gathers model parts for a report into the static BeamList, while the filter and layout settings
 * live in static properties shared by every instance. RunReport hands its arguments to
 * loopThroughObjects and then passes global axes to a SetPlane Begin call. AddPartIfReported
 * applies the class, hole and length tests in that order and adds each passing part to BeamList,
 * wrapped in BeamParameters. The remaining helpers match model objects by Identifier.ID rather
 * than by reference, and SelectObjects selects the collected parts in the model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Tekla.Structures.Model.UI;
using Tekla.Structures.Model;

using pelnovel;

using Microsoft.Win32;
using Tekla.Structures.Geometry3d;
using Tekla.Structures;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Dialog;
using TSD = Tekla.Structures.Dialog;
using Tekla.Structures.Datatype;
using ModelObjectSelector = Tekla.Structures.Model.UI.ModelObjectSelector;
using Model = Tekla.Structures.Model.Model;


partial class ReportBuilder
{
    public Model Model = null;
    public CoordinateSystem CoordinateSystem;
    public BranoTec.Form1 Form;
    /// <summary>
    /// Rebuilt as the global axes at the start of each RunReport.
    /// </summary>
    CoordinateSystem originalWCS = null;

    public const int ModeAll = 0;
    public const int ModeSelected = 1;

    public static int StartIndex { get; set; }
    public static int EndIndex { get; set; }
    public static double BeamWidth { get; set; }
    public static int ReportMode { get; set; }
    public static bool IncludeBeams { get; set; }
    public static bool IncludeHoles { get; set; }
    public static bool IncludeCuts { get; set; }
    public static bool IncludeAssemblies { get; set; }
    public static int Decimals { get; set; }
    public static int Orientation { get; set; }
    public static string TemplateName { get; set; }
    public static string OutputPath { get; set; }
    public static int RowLimit { get; set; }
    public static int HoleFilter { get; set; }
    public static bool CheckLength { get; set; }

    public static double MinimumLength { get; set; }
    public static List<BranoTec.BeamParameters> BeamList { get; set; }
    /// <summary>
    /// Because BeamList is static, creating a new builder discards the list gathered by any earlier
    /// instance.
    /// </summary>
    public ReportBuilder(BranoTec.Form1 form)
    {
                    
        this.Model = new Model();
        BeamList = new List<BranoTec.BeamParameters>();
        this.CoordinateSystem = new CoordinateSystem(new Point(0, 0, 0), new Vector(1, 0, 0), new Vector(0, 1, 0));
        this.Form = form;
    }

    
    public void RunReport(string option, string selectedObjects, bool isAdd, bool isChecker, bool isMain)
    {
        try
        {
            originalWCS = new CoordinateSystem(new Point(0, 0, 0), new Vector(1, 0, 0), new Vector(0, 1, 0));

            loopThroughObjects(option, selectedObjects, isAdd, isChecker, isMain);

            pelnovel.SetPlane planeHandler = new pelnovel.SetPlane(Model);
            planeHandler.Begin(originalWCS);
        }
        catch (Exception e)
        {

            // Rethrowing the caught object resets its stack trace, and the SetPlane call above is
            // skipped when the loop throws.
            throw e;
        }

    }

    /// <summary>
    /// The part's CLASS report property must match one of four class values, and each match counts
    /// only when its Include flag is set. BeamWidth is truncated to int, so 150.7 becomes 150. The
    /// BeamParameters object is built before the hole and length tests, while the counter and
    /// BeamList grow only when both tests pass.
    /// </summary>
    private void AddPartIfReported(Part part, ref int amountItems, bool isAdd, bool isCheck, bool isMain)
    {
        string result = "";
        part.GetReportProperty("CLASS", ref result);
        if ((result.Equals("1") && (IncludeBeams == true)) ||
            (result.Equals(ResourceStringTable.LookupString(24784)) && (IncludeHoles == true)) ||
            (result.Equals(ResourceStringTable.LookupString(24790)) && (IncludeCuts == true)) ||
            (result.Equals(ResourceStringTable.LookupString(24801)) && (IncludeAssemblies == true)))
        {
            BranoTec.BeamParameters bp = new BranoTec.BeamParameters(part, Model, (int)BeamWidth, isAdd, isCheck, isMain);
            if (PassesHoleFilter(bp.properties.hasHoles ))
            {
                if (PassesLengthCheck(part))
                {
                    amountItems += 1;
                    ReportBuilder.BeamList.Add(bp);//to list for report in global
                }
            }
        }
    }

    /// <summary>
    /// Length is the X extent of the part's solid, read between Begin, which is given the part's
    /// coordinate system, and End. For example, 0 to 2400 gives 2400. With CheckLength set, the
    /// part is rejected when Compare.LT(length, MinimumLength) holds. A null part keeps length 0.
    /// </summary>
    private bool PassesLengthCheck(Part part)
    {
        double length = 0.0;
        bool result = true;
        if (part != null)
        {
            pelnovel.SetPlane planeHandler = new pelnovel.SetPlane(new Model());
            planeHandler.Begin(part.GetCoordinateSystem());
            Solid  partSolid = part.GetSolid(); 
            length = partSolid.MaximumPoint.X - partSolid.MinimumPoint.X;
            planeHandler.End();
        }
        if (CheckLength)
        {
            if (pelnovel.Compare.LT(length, MinimumLength))
            {
                return false;
            }
        }
        return result;
    }
    
    /// <summary>
    /// HoleFilter 0 accepts every part, 1 accepts only hasHoles 1, and 2 accepts only hasHoles 0.
    /// Any other filter value rejects every part; for example, HoleFilter 2 with hasHoles 1 gives
    /// false.
    /// </summary>
    private bool PassesHoleFilter(int hasHoles)
    {
        bool result = true;
        if (HoleFilter == 0)
        {
            result = true;
        }
        else if ((hasHoles == 1) && (HoleFilter == 1))
        {
            result = true;
        }
        else if ((hasHoles == 0) && (HoleFilter == 2))
        {
            result = true;
        }
        else
        {
            result = false;
        }
        return result;
    }

    #region Select_Objects

    /// <summary>
    /// Collects the part of each BeamList entry and hands them to Tekla's ModelObjectSelector as a
    /// single selection.
    /// </summary>
    private void SelectObjects()
    {
        var selectedObjects = new ArrayList();
        foreach (BranoTec.BeamParameters item in BeamList)
        {
            selectedObjects.Add(item.part);
        }
        var selector = new ModelObjectSelector();
        selector.Select(selectedObjects);
    }

    #endregion

    #region calculate_intersection

    /// <summary>
    /// Removes from one list every object whose ID appears in the other: from beams when isAdd is
    /// set, otherwise from plates. Duplicates are all removed.
    /// </summary>
    private void RemoveIntersection(List<ModelObject> plates, List<ModelObject> beams, bool isAdd)
    {
        if (isAdd)
        {
            foreach (ModelObject plate in plates)
            {
                for (int i = 0; i < beams.Count; i++)
                {
                    if (beams[i].Identifier.ID == plate.Identifier.ID)
                    {
                        beams.RemoveAt(i);
                        // Stepping back after RemoveAt makes the loop recheck the element that
                        // shifted into slot i, so adjacent matches are not skipped.
                        i--;
                    }
                }
            }
        }
        else
        {
            foreach (ModelObject beam in beams)
            {
                for (int i = 0; i < plates.Count; i++)
                {
                    if (plates[i].Identifier.ID == beam.Identifier.ID)
                    {
                        plates.RemoveAt(i);
                        i--;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Marshal.ReleaseComObject throws ArgumentException for a non-COM object; that is swallowed
    /// here, and GC.Collect runs in either case.
    /// </summary>
    public static void ReleaseComObject(object obj)
    {
        try
        {
            System.Runtime.InteropServices.Marshal.ReleaseComObject(obj);
            obj = null;
        }
        catch (Exception)
        {
            obj = null;
        }
        finally
        {
            GC.Collect();
        }
    }
    /// <summary>
    /// Check is current modelobject exists in existing list
    /// </summary>
    /// <param name="partFragment">List which consist of beamFragments ModelObjects</param>
    /// <param name="partFragmentCurrent">current beamFragment ModelObject</param>
    /// <returns></returns>
    private bool ContainsObject(List<ModelObject> partFragment, ModelObject partFragmentCurrent)
    {
        // Matching is by model ID, so two distinct instances of the same model object count as
        // present; an empty list gives false.
        foreach (ModelObject obj in partFragment)
        {
            if (obj.Identifier.ID == partFragmentCurrent.Identifier.ID)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Fill the list with ModelObjects.
    /// </summary>
    /// <param name="enumerator">Tekla's modelObjectEnumerator</param>
    /// <returns>List<ModelObject></returns>
    private List<ModelObject> GetPartFragment(ModelObjectEnumerator enumerator)
    {
        // A null enumerator gives an empty list; otherwise the enumerator is consumed to the end,
        // so it cannot be read again afterward.
        List<ModelObject> result = new List<ModelObject>();
        if (enumerator != null)
        {
            while (enumerator.MoveNext())
            {
                result.Add(enumerator.Current);
            }
        }
        return result;
    }
    #endregion
}
