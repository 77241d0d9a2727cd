/*
 * Holds the per-part data for one Tekla part. It keeps a list of VirtualBeam segments, which the
 * constructor starts with a single entry, and a PropertyMainPart built from this object. It also
 * holds net and gross lengths summed over the segments and coordinate systems taken from the first
 * segment. The cut flags read the end angles in properties: Y angles count as bevel cuts, Z angles
 * as saw cuts, end1 as start and end2 as end. CriteriumViewSortValue folds those flags into one
 * sort key, and UDA angle data is read only once LoadBeamUDAAnglesParameters is called.
 */
using System;
using System.Collections.Generic;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using pelnovel;
using Model = Tekla.Structures.Model.Model;

namespace BranoTec
{
    public class BeamParameters
    {
        public List<VirtualBeam> beams;
        public Part part;
        public PropertyMainPart properties;
        private Model model;
        private PartOperationUDAParameters partOperationUDAParameters;

        private CoordinateSystem endCooFront;
        private CoordinateSystem endCooTop;
        private double lengthBrutoValue;
        private double lengthNettoValue;
        private int number;
        private CoordinateSystem startCooFront;

        public BeamParameters(Part inputBeam, Model inputModel, int length, bool isFiltrOn, bool isPlate, bool plateExport)
        {
            model = inputModel;
            part = inputBeam;

            beams = new List<VirtualBeam>();
            beams.Add(new VirtualBeam(inputBeam, model, length));
            // PropertyMainPart receives this instance before the lengths, coordinate systems and
            // Number below are assigned, so those members still hold their defaults of zero or
            // null while its constructor runs.
            properties = new PropertyMainPart(this, isFiltrOn, isPlate, plateExport);

            // lengthNetto is reset explicitly while lengthBruto relies on its field default of
            // zero; both are then summed over beams, which with the single entry added above
            // equals that segment's own lengths.
            lengthNetto = 0;
            EndCooFront = beams[0].EndCooFront;
            EndCooTop = beams[0].EndCooTop;
            StartCoo = beams[0].StartCoo;
            Number = 1;
            foreach (VirtualBeam beam in beams)
            {
                lengthNetto += beam.lengthNetto;
                lengthBruto += beam.lengthBruto;
            }

            // Only creates the holder; the part's UDA angles are read later, when
            // LoadBeamUDAAnglesParameters is called.
            partOperationUDAParameters = new PartOperationUDAParameters(inputBeam);
        }

        /// <summary>
        /// Each call runs GetPartUDADatas again; the null check only matters if the holder was
        /// never assigned.
        /// </summary>
        public void LoadBeamUDAAnglesParameters()
        {
            if (partOperationUDAParameters != null)
            {
                partOperationUDAParameters.GetPartUDADatas();
            }
        }

        public PartOperationUDAParameters PartOperationUDAParameters
        {
            get { return partOperationUDAParameters; }
        }

        /// <summary>
        /// The tens part comes from the saw/bevel combination (10 none, 20 saw only, 30 bevel only,
        /// 40 both) and the units part from which ends are cut (1 neither, 2 start only, 3 end
        /// only, 4 both), so values lie between 11 and 44. Example: only end1AngleZ non-zero makes
        /// HasSawCut and HasCutOnStart true, HasBevelCut and HasCutOnEnd false, giving 20 + 2 = 22.
        /// </summary>
        public int CriteriumViewSortValue
        {
            get
            {
                var modSaw = 0;
                var modBevel = 0;

                if (HasSawCut && !HasBevelCut)
                {
                    modSaw = 20;
                }
                else if (!HasSawCut && HasBevelCut)
                {
                    modBevel = 30;
                }
                else if (HasSawCut && HasBevelCut)
                {
                    modSaw = 40;
                }
                else
                {
                    modSaw = 10;
                }

                var modStartEnd = 0;
                // These four branches cover every start/end combination, so modStartEnd never
                // stays 0.
                if (!HasCutOnStart && !HasCutOnEnd)
                {
                    modStartEnd = 1;
                }
                else if (HasCutOnStart && !HasCutOnEnd)
                {
                    modStartEnd = 2;
                }
                else if (!HasCutOnStart && HasCutOnEnd)
                {
                    modStartEnd = 3;
                }
                else if (HasCutOnStart && HasCutOnEnd)
                {
                    modStartEnd = 4;
                }

                return modSaw + modBevel + modStartEnd;
            }
        }

        public CoordinateSystem EndCooFront
        {
            get { return endCooFront; }
            set { endCooFront = value; }
        }

        public CoordinateSystem EndCooTop
        {
            get { return endCooTop; }
            set { endCooTop = value; }
        }

        /// <summary>
        /// Returns null when beams is null or empty; the setter replaces element 0, appends when
        /// the list is empty, and throws NullReferenceException if beams is null.
        /// </summary>
        public VirtualBeam first
        {
            get
            {
                if (beams != null)
                {
                    if (beams.Count > 0)
                    {
                        return beams[0];
                    }
                }

                return null;
            }
            set
            {
                if (beams.Count > 0)
                {
                    beams[0] = value;
                }
                else
                {
                    beams.Add(value);
                }
            }
        }

        /// <summary>
        /// A bevel is a Y angle that Compare.NE finds different from 0 at either end.
        /// </summary>
        public bool HasBevelCut
        {
            get
            {
                if (Compare.NE(properties.end1AngleY, 0) || Compare.NE(properties.end2AngleY, 0))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// The end is judged from the end2 angles only, Y or Z.
        /// </summary>
        public bool HasCutOnEnd
        {
            get
            {
                if (Compare.NE(properties.end2AngleY, 0) || Compare.NE(properties.end2AngleZ, 0))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// The start is judged from the end1 angles only, Y or Z.
        /// </summary>
        public bool HasCutOnStart
        {
            get
            {
                if (Compare.NE(properties.end1AngleY, 0) || Compare.NE(properties.end1AngleZ, 0))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// A saw cut is a Z angle that Compare.NE finds different from 0 at either end.
        /// </summary>
        public bool HasSawCut
        {
            get
            {
                if (Compare.NE(properties.end1AngleZ, 0) || Compare.NE(properties.end2AngleZ, 0))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Works like first at the other end of the list; with the single segment the constructor
        /// adds, first and last return the same object.
        /// </summary>
        public VirtualBeam last
        {
            get
            {
                if (beams != null)
                {
                    if (beams.Count > 0)
                    {
                        return beams[beams.Count - 1];
                    }
                }

                return null;
            }
            set
            {
                if (beams.Count > 0)
                {
                    beams[beams.Count - 1] = value;
                }
                else
                {
                    beams.Add(value);
                }
            }
        }

        public double lengthBruto
        {
            get { return lengthBrutoValue; }
            set { lengthBrutoValue = value; }
        }

        public double lengthNetto
        {
            get { return lengthNettoValue; }
            set { lengthNettoValue = value; }
        }

        public int Number
        {
            get { return number; }
            set { number = value; }
        }

        public CoordinateSystem StartCoo
        {
            get { return startCooFront; }
            set { startCooFront = value; }
        }

        public static Dictionary<string, Type> userAttributeTypes;
    }
}
