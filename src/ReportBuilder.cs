using System.Collections.Generic;

using Tekla.Structures.Model;

partial class ReportBuilder
{
    #region Loop_Through_Objects

    /// <summary>
    /// Fills BeamList from the whole model (ModeAll) or from the current selection (ModeSelected):
    /// with isAdd the plates, through the filter named selectedObjects; with isChecker the beams
    /// and columns, through the filter named option. A part that both take is reported once, by
    /// the list its filter named (plates when both or neither are named). A part from a named
    /// filter is a plate or not by its list; without a filter its profile decides. isMain is
    /// passed on to each part's measuring. Form.numberingValid is cleared when a reported part
    /// has no position number, and the reported parts are selected in the model.
    /// </summary>
    private void loopThroughObjects(string option, string selectedObjects, bool isAdd, bool isChecker, bool isMain)
    {
        int amountItems = 0;
        ModelObjectEnumerator source;
        if (ReportMode == ModeSelected)
        {
            source = new Tekla.Structures.Model.UI.ModelObjectSelector().GetSelectedObjects();
        }
        else
        {
            source = Model.GetModelObjectSelector().GetAllObjects();
        }
        List<ModelObject> parts = GetPartFragment(source);

        bool platesByFilter = IsFilterName(selectedObjects);
        bool beamsByFilter = IsFilterName(option);
        List<ModelObject> plates = isAdd ? GetFilteredFragment(parts, selectedObjects) : new List<ModelObject>();
        List<ModelObject> beams = isChecker ? GetFilteredFragment(parts, option) : new List<ModelObject>();
        RemoveIntersection(plates, beams, platesByFilter || !beamsByFilter);

        foreach (ModelObject obj in plates)
        {
            Part part = obj as Part;
            if (part != null)
            {
                AddPartIfReported(part, ref amountItems, platesByFilter, true, isMain);
            }
        }
        foreach (ModelObject obj in beams)
        {
            Part part = obj as Part;
            if (part != null)
            {
                AddPartIfReported(part, ref amountItems, beamsByFilter, false, isMain);
            }
        }

        foreach (BranoTec.BeamParameters item in BeamList)
        {
            if (string.IsNullOrEmpty(item.properties.Part_pos))
            {
                Form.numberingValid = false;
            }
        }
        SelectObjects();
    }

    /// <summary>
    /// An empty filter text, or the one the dialog shows for no filter, names no filter.
    /// </summary>
    private static bool IsFilterName(string filterName)
    {
        return !string.IsNullOrEmpty(filterName) && filterName != ResourceStringTable.LookupString(20202);
    }

    /// <summary>
    /// The parts of the list that the named selection filter passes, each once; all of them when
    /// the text names no filter.
    /// </summary>
    private List<ModelObject> GetFilteredFragment(List<ModelObject> parts, string filterName)
    {
        if (!IsFilterName(filterName))
        {
            return new List<ModelObject>(parts);
        }
        List<ModelObject> result = new List<ModelObject>();
        foreach (ModelObject obj in GetPartFragment(Model.GetModelObjectSelector().GetObjectsByFilterName(filterName)))
        {
            if (ContainsObject(parts, obj) && !ContainsObject(result, obj))
            {
                result.Add(obj);
            }
        }
        return result;
    }

    #endregion
}
