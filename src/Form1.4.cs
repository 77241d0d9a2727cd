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

namespace BranoTec
{
    public partial class Form1 : ApplicationFormBase
    {
        /// <summary>
        /// Carries the chosen format and the form so an export can run through a parameterless call
        /// such as a thread start.
        /// </summary>
        private sealed class ExportRequest
        {
            public Form1.ExportedReportFormats Format;
            public Form1 Form;

            internal void RunExport()
            {
                Form.RunExport(Format);
            }
        }

        public enum ExportedReportFormats { Excel, WebBrowser, PDF = WebBrowser };

        /// <summary>
        /// Delegate types for marshalling getters and progress updates onto the UI thread.
        /// </summary>
        delegate Form1 FormGetter();
        delegate string TextGetter();
        delegate int CountGetter();
        delegate int ValueGetter();
        delegate void ResetAction();
        delegate void StepAction();
        delegate void FinishAction();
        delegate void MessageAction(string text);
        delegate void LabelAction(string text);
        delegate void MaximumAction(int value);
        delegate void MinimumAction(int value);
        delegate void ProgressAction(int value);


        /// <summary>
        /// Close must run on the thread that owns the form, so it goes through Invoke; calling it
        /// directly from a worker thread would fail.
        /// </summary>
        private void CloseForm()
        {
            this.Invoke(new MethodInvoker(this.Close));
        }



    }


    /// <summary>
    /// Lazily created singleton; it does nothing until a parent form is set, because every public
    /// setter checks for a null parent.
    /// </summary>
    public class ProgressBarHandler
    {
        static ProgressBarHandler pbh = null;
        Form1 parent = null;
        private double actualValue;
        private double step;
        private int maximalValue;
        private string text;
        public static ProgressBarHandler GetInstance()
        {
            if (pbh == null)
            {
                pbh = new ProgressBarHandler();
            }
            return pbh;
        }
        public void SetParrentForm(Form1 form)
        {
            parent = form;
        }

        public void SetMaximalValue(int value)
        {
            if (parent != null)
            {
                // The maximum is cached only when a form is attached, so GetLabel divides by the
                // last maximum the form also received.
                maximalValue = value;
                parent.ProgressSetMax(value);

            }
        }

        public void SetMinimalValue(int value)
        {
            if (parent != null)
            {
                parent.ProgressSetMin(value);
            }
        }

        public void Reset(int minValue, int maxValue, int step)
        {
            SetMinimalValue(minValue);
            SetMaximalValue(maxValue);
            SetStep(step);
            SetProgressValue(minValue);
            // actualValue is tracked here as a double so the percentage label can be computed
            // without reading back the control.
            actualValue = minValue;
        }

        public void Reset(int minValue, int maxValue, int step, string labelText)
        {
            SetMinimalValue(minValue);
            SetMaximalValue(maxValue);
            SetStep(step);
            SetProgressValue(minValue);
            SetLabelText(labelText);
            actualValue = minValue;
        }

        public void SetLabelText(string labelText)
        {

            if (parent != null)
            {
                this.text = parent.CSLocalization.GetText(labelText);
                parent.SetProgressBarLabel(this.text);

            }
        }
        /// <summary>
        /// Called only from PerformStep, which has already checked parent. With a maximum of zero
        /// the division yields infinity or NaN rather than throwing.
        /// </summary>
        private string GetLabel()
        {
            string result = parent.CSLocalization.GetText(this.text);
            // For example, actualValue 25 with maximalValue 200 gives 12.5, shown as "12.50 %".
            double percentage = ((double)actualValue / maximalValue) * 100.0;
            return result + "(" + string.Format("{0:00.00}", percentage) + " %)";
        }

        public void SetStep(int value)
        {
            if (parent != null)
            {
                parent.ProgressSetStep(value);
                step = value;

            }
        }

        public void SetProgressValue(int value)
        {
            if (parent != null)
            {
                parent.ProgressSetProgress(value);

            }
        }

        /// <summary>
        /// The local counter is advanced before the label is built, so the label shows the value
        /// after this step.
        /// </summary>
        public void PerformStep()
        {
            if (parent != null)
            {
                SetActualValue();
                SetLabel(GetLabel());
                parent.PogressPerformStep();
            }
        }

        private void SetLabel(string anotherLabel)
        {
            parent.SetProgressBarLabel(anotherLabel);
        }

        private void SetActualValue()
        {
            actualValue = actualValue + step;
        }

    }
}

partial class ReportBuilder
{
    /// <summary>
    /// BeamList and the filter settings are static, so every builder shares them and creating a
    /// builder clears the list.
    /// </summary>
    public Model Model = null;
    public CoordinateSystem CoordinateSystem;
    public BranoTec.Form1 Form;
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
            // The saved coordinate system is the global one, so after the loop the plane is reset
            // to global axes.
            originalWCS = new CoordinateSystem(new Point(0, 0, 0), new Vector(1, 0, 0), new Vector(0, 1, 0));

            loopThroughObjects(option, selectedObjects, isAdd, isChecker, isMain);

            pelnovel.SetPlane planeHandler = new pelnovel.SetPlane(Model);
            planeHandler.Begin(originalWCS);
        }
        catch (Exception e)
        {

            throw e;
        }

    }

    /// <summary>
    /// A part is reported only when its class is enabled, it passes the hole filter and it passes
    /// the length check, in that order.
    /// </summary>
    private void IterateOverObjects1(Part part, ref int amountItems, bool isAdd, bool isCheck, bool isMain)
    {
        string result = "";
        part.GetReportProperty("CLASS", ref result);
        // Class "1" is matched literally; the other classes are compared against localized
        // resource strings.
        if ((result.Equals("1") && (IncludeBeams == true)) ||
            (result.Equals(ResourceStringTable.LookupString(24784)) && (IncludeHoles == true)) ||
            (result.Equals(ResourceStringTable.LookupString(24790)) && (IncludeCuts == true)) ||
            (result.Equals(ResourceStringTable.LookupString(24801)) && (IncludeAssemblies == true)))
        {
            BranoTec.BeamParameters bp = new BranoTec.BeamParameters(part, Model, (int)BeamWidth, isAdd, isCheck, isMain);
            if (isNeededParameters(bp.properties.hasHoles ))
            {
                if (IgnoreBeams(part))
                {
                    amountItems += 1;
                    ReportBuilder.BeamList.Add(bp);//to list for report in global
                }
            }
        }
    }

    /// <summary>
    /// Returns false only when the length check is on and the part is shorter than MinimumLength; a
    /// null part gives length 0.
    /// </summary>
    private bool IgnoreBeams(Part part)
    {
        double length = 0.0;
        bool result = true;
        if (part != null)
        {
            // Length is measured along the part's local X axis, so the work plane is switched to
            // the part's coordinate system before reading the solid and restored afterwards.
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
    /// HoleFilter 0 accepts all parts, 1 accepts only parts with holes, and 2 accepts only parts
    /// without holes; any other value rejects everything.
    /// </summary>
    private bool isNeededParameters(int hasHoles)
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
    /// Highlights in the model every part that ended up in the report list.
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
    /// Removes from one list every object whose ID appears in the other: from list2 when isAdd is
    /// set, otherwise from list1. Duplicates are all removed.
    /// </summary>
    private void GetIntersection(List<ModelObject> list1, List<ModelObject> list2, bool isAdd)
    {
        if (isAdd)
        {
            foreach (ModelObject itemInListCommon in list1)
            {
                for (int i = 0; i < list2.Count; i++)
                {
                    if (list2[i].Identifier.ID == itemInListCommon.Identifier.ID)
                    {
                        list2.RemoveAt(i);
                        // The index steps back after RemoveAt so that the element shifted into
                        // slot i is not skipped.
                        i--;
                    }
                }
            }
        }
        else
        {
            foreach (ModelObject itemInListVertical in list2)
            {
                for (int i = 0; i < list1.Count; i++)
                {
                    if (list1[i].Identifier.ID == itemInListVertical.Identifier.ID)
                    {
                        list1.RemoveAt(i);
                        i--;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Any failure to release is swallowed. Setting obj to null only clears the local copy of the
    /// reference.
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
    private bool CheckAdding(List<ModelObject> partFragment, ModelObject partFragmentCurrent)
    {
        // The comparison is by model identifier, so different instances of the same object count
        // as already present.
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
        List<ModelObject> result = new List<ModelObject>();
        // A null enumerator gives an empty list.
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
