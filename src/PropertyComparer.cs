/*
 * Orders BeamParameters records by a user-chosen list of criteria held in the static
 * criteriumOrder list. Compare walks that list in order. Each entry's type picks one value from
 * both records: a text, number or count property, a property multiplied by Number, the view sort
 * value, or a named user attribute read from the part. The first entry whose values differ decides
 * the result, and its ascending flag sets the sign. Three private helpers turn each pair into a
 * signed result. Because the list is static, it must be filled before any sort, and every instance
 * shares it, including through RemoveFirstCriterium.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Tekla.Structures.Filtering;
using Tekla.Structures.Model;

namespace BranoTec
{
    /// <summary>
    /// Implements IComparer&lt;BeamParameters&gt;, so it can be passed to List.Sort. With an empty
    /// criteriumOrder every pair compares equal, and a null criteriumOrder makes Compare throw at
    /// its first use of Count.
    /// </summary>
    public class PropertyComparer : IComparer<BeamParameters>
    {
        //ascending == true ascending; ascending == false descending
        public static List<ListItem> criteriumOrder;

        #region IComparer<BeamParameters> Members

        /// <summary>
        /// Example with [NAME ascending, WEIGHT descending]: names "B1" and "B1" tie, so weight
        /// decides. For 12.0 against 9.5, DoubleComparer gives 1, negated to -1, so x sorts first.
        /// </summary>
        public int Compare(BeamParameters x, BeamParameters y)
        {
            // An index loop is used because each case must know whether it is on the last entry.
            // On the last entry it returns the helper result even when values match, which is then
            // 0.
            for (int j = 0; j < criteriumOrder.Count; j++)
            {
                switch (criteriumOrder[j].type)
                {
                    // Pattern for each case: if the values differ, or this is the final criterion,
                    // return their comparison. Otherwise break leaves the switch and the loop
                    // moves on to the next criterion. In C#, strings compared with != are compared
                    // by content.
                    case ListItem.ItemType.PROFILE:
                        if (j == criteriumOrder.Count - 1 || x.properties.Profile != y.properties.Profile)
                        {
                            return StringComparer(x.properties.Profile, y.properties.Profile, criteriumOrder[j].ascending);
                        }
                        break;
                    case ListItem.ItemType.PART_POS:
                        // Positions compare as ordinal text, not numbers, so "P10" sorts before
                        // "P9" ascending because '1' precedes '9'.
                        if (j == criteriumOrder.Count - 1 || x.properties.Part_pos != y.properties.Part_pos)
                        {
                            return StringComparer(x.properties.Part_pos, y.properties.Part_pos, criteriumOrder[j].ascending);
                        }
                        break;
                    // Number is compared as an int. The summed criteria below multiply a per-part
                    // value by this same Number.
                    case ListItem.ItemType.AMOUNT:
                        if (j == criteriumOrder.Count - 1 || x.Number != y.Number)
                        {
                            return IntComperer(x.Number, y.Number, criteriumOrder[j].ascending);
                        }
                        break;
                    case ListItem.ItemType.ASS_POS:
                        if (j == criteriumOrder.Count - 1 || x.properties.Assembly_pos != y.properties.Assembly_pos)
                        {
                            return StringComparer(x.properties.Assembly_pos, y.properties.Assembly_pos, criteriumOrder[j].ascending);
                        }
                        break;
                    case ListItem.ItemType.FACE_AREA_GROSS:
                        if (j == criteriumOrder.Count - 1 || x.properties.faceAreaGross != y.properties.faceAreaGross)
                        {
                            return DoubleComparer(x.properties.faceAreaGross, y.properties.faceAreaGross, criteriumOrder[j].ascending);
                        }
                        break;
                    case ListItem.ItemType.FACE_AREA_GROSS_SUM:
                        // Summed criteria compare value times Number, computed again on each call.
                        // Example: faceAreaGross 2.5 with Number 4 gives 10.0, against 3.0 with
                        // Number 3 giving 9.0; ascending returns 1, so x sorts after y.
                        double gross_x_sum = x.properties.faceAreaGross * x.Number;
                        double gross_y_sum = y.properties.faceAreaGross * y.Number;

                        // Exact double equality decides ties here and in the other numeric cases.
                        // No tolerance is applied, so values that differ only by rounding still
                        // count as different.
                        if (j == criteriumOrder.Count - 1 || gross_x_sum != gross_y_sum)
                        {
                            return DoubleComparer(gross_x_sum, gross_y_sum, criteriumOrder[j].ascending);
                        }
                        break;
                    case ListItem.ItemType.FACE_AREA_NETTO:
                        if (j == criteriumOrder.Count - 1 || x.properties.faceAreaNett != y.properties.faceAreaNett)
                        {
                            return DoubleComparer(x.properties.faceAreaNett, y.properties.faceAreaNett, criteriumOrder[j].ascending);
                        }
                        break;
                    case ListItem.ItemType.FACE_AREA_NETTO_SUM:
                        double nett_x_sum = x.properties.faceAreaNett * x.Number;
                        double nett_y_sum = y.properties.faceAreaNett * y.Number;

                        if (j == criteriumOrder.Count - 1 || nett_x_sum != nett_y_sum)
                        {
                            return DoubleComparer(nett_x_sum, nett_y_sum, criteriumOrder[j].ascending);
                        }
                        break;
                    case ListItem.ItemType.FINISH:
                        if (j == criteriumOrder.Count - 1 || x.properties.Finish != y.properties.Finish)
                        {
                            return StringComparer(x.properties.Finish, y.properties.Finish, criteriumOrder[j].ascending);
                        }
                        break;
                    case ListItem.ItemType.NAME:
                        if (j == criteriumOrder.Count - 1 || x.properties.Name != y.properties.Name)
                        {
                            return StringComparer(x.properties.Name, y.properties.Name, criteriumOrder[j].ascending);
                        }
                        break;
                    case ListItem.ItemType.CLASS_ATTR:
                        if (j == criteriumOrder.Count - 1 || x.properties.Class_Attr != y.properties.Class_Attr)
                        {
                            return StringComparer(x.properties.Class_Attr, y.properties.Class_Attr, criteriumOrder[j].ascending);
                        }
                        break;
                    case ListItem.ItemType.LENGTH_GROSS:
                        if (j == criteriumOrder.Count - 1 || x.properties.LengthBruto != y.properties.LengthBruto)
                        {
                            return DoubleComparer(x.properties.LengthBruto, y.properties.LengthBruto, criteriumOrder[j].ascending);
                        }
                        break;
                    case ListItem.ItemType.LENGTH_GROSS_SUM:
                        double gross_len_x = x.properties.LengthBruto * x.Number;
                        double gross_len_y = y.properties.LengthBruto * y.Number;

                        if (j == criteriumOrder.Count - 1 || gross_len_x != gross_len_y)
                        {
                            return DoubleComparer(gross_len_x, gross_len_y, criteriumOrder[j].ascending);
                        }
                        break;
                    case ListItem.ItemType.LENGTH_NETTO:
                        if (j == criteriumOrder.Count - 1 || x.properties.LengthNetto != y.properties.LengthNetto)
                        {
                            return DoubleComparer(x.properties.LengthNetto, y.properties.LengthNetto, criteriumOrder[j].ascending);
                        }
                        break;
                    case ListItem.ItemType.LENGTH_NETTO_SUM:
                        double nett_len_x = x.properties.LengthNetto * x.Number;
                        double nett_len_y = y.properties.LengthNetto * y.Number;

                        if (j == criteriumOrder.Count - 1 || nett_len_x != nett_len_y)
                        {
                            return DoubleComparer(nett_len_x, nett_len_y, criteriumOrder[j].ascending);
                        }
                        break;
                    // hasCuts and hasHoles are compared as ints through IntComperer, so ascending
                    // puts lower values first.
                    case ListItem.ItemType.HAS_CUTS:
                        if (j == criteriumOrder.Count - 1 || x.properties.hasCuts != y.properties.hasCuts)
                        {
                            return IntComperer(x.properties.hasCuts, y.properties.hasCuts, criteriumOrder[j].ascending);
                        }
                        break;
                    case ListItem.ItemType.HAS_HOLES:
                        if (j == criteriumOrder.Count - 1 || x.properties.hasHoles != y.properties.hasHoles)
                        {
                            return IntComperer(x.properties.hasHoles, y.properties.hasHoles, criteriumOrder[j].ascending);
                        }
                        break;
                    case ListItem.ItemType.MATERIAL:
                        if (j == criteriumOrder.Count - 1 || x.properties.Material != y.properties.Material)
                        {
                            return StringComparer(x.properties.Material, y.properties.Material, criteriumOrder[j].ascending);
                        }
                        break;
                    case ListItem.ItemType.SURFACE:
                        if (j == criteriumOrder.Count - 1 || x.properties.Surface != y.properties.Surface)
                        {
                            return DoubleComparer(x.properties.Surface, y.properties.Surface, criteriumOrder[j].ascending);
                        }
                        break;
                    case ListItem.ItemType.SURFACE_SUM:
                        double surface_x_sum = x.properties.Surface * x.Number;
                        double surface_y_sum = y.properties.Surface * y.Number;

                        if (j == criteriumOrder.Count - 1 || surface_x_sum != surface_y_sum)
                        {
                            return DoubleComparer(surface_x_sum, surface_y_sum, criteriumOrder[j].ascending);
                        }
                        break;
                    // All eight VIEW_ criteria read the same CriteriumViewSortValue. The chosen
                    // view type does not change which value is compared; only its ascending flag
                    // applies.
                    case ListItem.ItemType.VIEW_TOP_START:
                        if (j == criteriumOrder.Count - 1 || x.CriteriumViewSortValue != y.CriteriumViewSortValue)
                        {
                            return IntComperer(x.CriteriumViewSortValue, y.CriteriumViewSortValue, criteriumOrder[j].ascending);
                        }
                        break;
                    case ListItem.ItemType.VIEW_TOP_END:
                        if (j == criteriumOrder.Count - 1 || x.CriteriumViewSortValue != y.CriteriumViewSortValue)
                        {
                            return IntComperer(x.CriteriumViewSortValue, y.CriteriumViewSortValue, criteriumOrder[j].ascending);
                        }
                        break;
                    case ListItem.ItemType.VIEW_FRONT_START:
                        if (j == criteriumOrder.Count - 1 || x.CriteriumViewSortValue != y.CriteriumViewSortValue)
                        {
                            return IntComperer(x.CriteriumViewSortValue, y.CriteriumViewSortValue, criteriumOrder[j].ascending);
                        }
                        break;
                    case ListItem.ItemType.VIEW_FRONT_END:
                        if (j == criteriumOrder.Count - 1 || x.CriteriumViewSortValue != y.CriteriumViewSortValue)
                        {
                            return IntComperer(x.CriteriumViewSortValue, y.CriteriumViewSortValue, criteriumOrder[j].ascending);
                        }
                        break;
                    case ListItem.ItemType.VIEW_BOTTOM_START:
                        if (j == criteriumOrder.Count - 1 || x.CriteriumViewSortValue != y.CriteriumViewSortValue)
                        {
                            return IntComperer(x.CriteriumViewSortValue, y.CriteriumViewSortValue, criteriumOrder[j].ascending);
                        }
                        break;
                    case ListItem.ItemType.VIEW_BOTTOM_END:
                        if (j == criteriumOrder.Count - 1 || x.CriteriumViewSortValue != y.CriteriumViewSortValue)
                        {
                            return IntComperer(x.CriteriumViewSortValue, y.CriteriumViewSortValue, criteriumOrder[j].ascending);
                        }
                        break;
                    case ListItem.ItemType.VIEW_BACK_START:
                        if (j == criteriumOrder.Count - 1 || x.CriteriumViewSortValue != y.CriteriumViewSortValue)
                        {
                            return IntComperer(x.CriteriumViewSortValue, y.CriteriumViewSortValue, criteriumOrder[j].ascending);
                        }
                        break;
                    case ListItem.ItemType.VIEW_BACK_END:
                        if (j == criteriumOrder.Count - 1 || x.CriteriumViewSortValue != y.CriteriumViewSortValue)
                        {
                            return IntComperer(x.CriteriumViewSortValue, y.CriteriumViewSortValue, criteriumOrder[j].ascending);
                        }
                        break;
                    case ListItem.ItemType.VOLUME:
                        if (j == criteriumOrder.Count - 1 || x.properties.Volume != y.properties.Volume)
                        {
                            return DoubleComparer(x.properties.Volume, y.properties.Volume, criteriumOrder[j].ascending);
                        }
                        break;
                    case ListItem.ItemType.VOLUME_SUM:
                        double sum_x_vol = x.properties.Volume * x.Number;
                        double sum_y_vol = y.properties.Volume * y.Number;

                        if (j == criteriumOrder.Count - 1 || sum_x_vol != sum_y_vol)
                        {
                            return DoubleComparer(sum_x_vol, sum_y_vol, criteriumOrder[j].ascending);
                        }
                        break;
                    case ListItem.ItemType.WEIGHT:
                        if (j == criteriumOrder.Count - 1 || x.properties.Weight != y.properties.Weight)
                        {
                            return DoubleComparer(x.properties.Weight, y.properties.Weight, criteriumOrder[j].ascending);
                        }
                        break;
                    case ListItem.ItemType.WEIGHT_SUM:
                        // Total weight per record. Example: 12.5 with Number 4 is 50.0 and 20.0
                        // with Number 2 is 40.0; descending turns 1 into -1, so the heavier total
                        // sorts first.
                        double sum_x = x.properties.Weight * x.Number;
                        double sum_y = y.properties.Weight * y.Number;

                        if (j == criteriumOrder.Count - 1 || sum_x != sum_y)
                        {
                            return DoubleComparer(sum_x, sum_y, criteriumOrder[j].ascending);
                        }
                        break;
                    case ListItem.ItemType.PART_PHASE:
                        if (j == criteriumOrder.Count - 1 || x.properties.PartPhase != y.properties.PartPhase)
                        {
                             return IntComperer(x.properties.PartPhase, y.properties.PartPhase, criteriumOrder[j].ascending);
                        }
                        break;
                    // The entry's name is looked up in the static
                    // BeamParameters.userAttributeTypes map, which decides whether the attribute
                    // is read as double, int or string.
                    case ListItem.ItemType.USER_DEFINED:
                        // If the name is not in the map, the comparison ends with 0 at once, so
                        // any later criteria are not tried.
                        if (BeamParameters.userAttributeTypes.ContainsKey(criteriumOrder[j].name))
                        {
                            if (BeamParameters.userAttributeTypes[criteriumOrder[j].name] == typeof(double))
                            {
                                // Locals are initialised because ref arguments must be definitely
                                // assigned. Attribute values are fetched from both parts on every
                                // call to Compare; they are not cached here.
                                double x_ud = 0.0;
                                double y_ud = 0.0;
                                x.part.GetUserProperty(criteriumOrder[j].name, ref x_ud);
                                y.part.GetUserProperty(criteriumOrder[j].name, ref y_ud);
                                // When the values match on a non-final criterion, control passes
                                // the remaining type checks to the break below, and the loop
                                // continues with the next criterion.
                                if (j == criteriumOrder.Count - 1 || x_ud != y_ud)
                                {
                                    return DoubleComparer(x_ud, y_ud, criteriumOrder[j].ascending);
                                }
                            }
                            else if (BeamParameters.userAttributeTypes[criteriumOrder[j].name] == typeof(int))
                            {
                                int x_ud = 0;
                                int y_ud = 0;
                                x.part.GetUserProperty(criteriumOrder[j].name, ref x_ud);
                                y.part.GetUserProperty(criteriumOrder[j].name, ref y_ud);
                                if (j == criteriumOrder.Count - 1 || x_ud != y_ud)
                                {
                                    return IntComperer(x_ud, y_ud, criteriumOrder[j].ascending);
                                }
                            }
                            else if (BeamParameters.userAttributeTypes[criteriumOrder[j].name] == typeof(string))
                            {
                                string x_ud = "";
                                string y_ud = "";
                                x.part.GetUserProperty(criteriumOrder[j].name, ref x_ud);
                                y.part.GetUserProperty(criteriumOrder[j].name, ref y_ud);
                                if (j == criteriumOrder.Count - 1 || x_ud != y_ud)
                                {
                                    return StringComparer(x_ud, y_ud, criteriumOrder[j].ascending);
                                }
                            }
                            else
                            {
                                // A mapped type other than double, int or string also ends the
                                // comparison with 0.
                                return 0;
                            }
                        }
                        else
                        {
                            return 0;
                        }
                        break;
                    default:
                        // Any item type without a case ends the comparison with 0, leaving later
                        // criteria unused.
                        return 0;
                }
            }
            // Reached only when criteriumOrder is empty, since every case returns on the last
            // criterion. All records then compare equal.
            return 0;
        }


        /// <summary>
        /// Drops the highest-priority criterion from the shared static list, which changes the
        /// order for every comparer. Example: [PROFILE, NAME] becomes [NAME]. Does nothing when the
        /// list is empty.
        /// </summary>
        public void RemoveFirstCriterium()
        {
            if (criteriumOrder.Count > 0)
            {
                criteriumOrder.RemoveAt(0);
            }
        }

        #endregion

        /// <summary>
        /// Maps the pair to 1, -1 or 0, then flips the sign for descending. Example: x 3.0 and y
        /// 7.5 give -1 ascending and 1 descending.
        /// </summary>
        private int DoubleComparer(double x, double y, bool ascending)
        {
            int result = 0;
            if (x > y)
            {
                result = 1;
            }
            else if (x != y)
            {
                result = -1;
            }
            if (ascending == true)
            {
                return result;
            }
            else
            {
                return -result;
            }
        }

        /// <summary>
        /// Same scheme as DoubleComparer for ints. Comparing with &gt; and != instead of
        /// subtracting means extreme values such as int.MinValue and int.MaxValue cannot overflow.
        /// </summary>
        private int IntComperer(int x, int y, bool ascending)
        {
            int result = 0;
            if (x > y)
            {
                result = 1;
            }
            else if (x != y)
            {
                result = -1;
            }
            if (ascending == true)
            {
                return result;
            }
            else
            {
                return -result;
            }
        }

        /// <summary>
        /// Ordinal comparison by UTF-16 code units, ignoring culture and case rules: "B" (66) sorts
        /// before "a" (97) ascending. A null string sorts before any other. The result may be any
        /// int, and only its sign matters to a sort.
        /// </summary>
        private int StringComparer(string x, string y, bool ascending)
        {
            if (ascending == false)
            {
                return -string.CompareOrdinal(x, y);
            }
            return string.CompareOrdinal(x, y);
        }
    }
}
