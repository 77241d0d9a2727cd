/*
 * Wraps one Tekla part as a segment. The constructor builds its Property data, may write hole and
 * cut flags back to the part's user properties, sets the net length from report settings and the
 * gross length from a report property. It then places StartCoo at the part's minimum X in its own
 * coordinate system. Property is created first because both the user-property writes and the
 * length calculation read it.
 */
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using pelnovel;
using Model = Tekla.Structures.Model.Model;

namespace BranoTec
    {
    public class VirtualBeam

        {
        public CoordinateSystem EndCooFront;
        public CoordinateSystem EndCooTop;
        public CoordinateSystem StartCoo;
        Model model;
        double endX;
        double startX;
        Part beamValue;
        double lengthBrutoValue;
        double lengthNettoValue;
        SetPlane planeValue;
        Property propertiesValue;

        /// <summary>
        /// Constructor
        /// </summary>
        public VirtualBeam(Part inputBeam, Model inputModel, int length)
        {
            model = inputModel;
            beam = inputBeam;
            properties = new Property(beam, inputModel);
            setPropertyUserAttributes();

            lengthNetto = CalculateLength();
            double brutoLength = 0;
            // bruto Length
            inputBeam.GetReportProperty(ResourceStringTable.LookupString(17169), ref brutoLength);
            lengthBruto = brutoLength;

            // The solid's extents are read inside the part's own coordinate system. End runs in
            // finally, and a failure in between is swallowed, leaving startX and endX at 0 and
            // StartCoo null.
            Plane = new SetPlane(model);
            Plane.Begin(inputBeam.GetCoordinateSystem());
            try
            {
                startX = inputBeam.GetSolid().MinimumPoint.X;
                endX = inputBeam.GetSolid().MaximumPoint.X;
                // StartCoo lies on the local X axis at the minimum X, with axes parallel to local
                // X and Y.
                StartCoo = new CoordinateSystem(new Point(startX, 0, 0), new Vector(1, 0, 0), new Vector(0, 1, 0));
            }
            catch { }
            finally
            {
                Plane.End();
            }
        }

        public Part beam
        {
            get { return beamValue; }
            set { beamValue = value; }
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

        public SetPlane Plane
        {
            get { return planeValue; }
            set { planeValue = value; }
        }

        public Property properties
        {
            get { return propertiesValue; }
            set { propertiesValue = value; }
        }

        /// <summary>
        /// Calculates the net length from the report settings,
        /// optionally from the larger of width and height.
        /// </summary>
        /// <returns>Net length.</returns>
        public double CalculateLength()
        {
            // Example: with StartIndex 1, Width 200, Height 300 and BeamWidth 10, the larger side
            // 300 times 10/100 gives 30; any other StartIndex returns BeamWidth, 10, unchanged.
            double length = ReportBuilder.BeamWidth;
            int workMode = ReportBuilder.StartIndex;
            if (workMode == 1)
            {
                // Max from height or width
                if (Compare.GT(properties.Width, properties.Height))
                {
                    length = properties.Width;
                }
                else
                {
                    length = properties.Height;
                }
                length *= (ReportBuilder.BeamWidth / 100d);
            }
            return length;
        }

        /// <summary>
        /// hasHoles is written under the name in TemplateName only when Decimals is 0, and hasCuts
        /// under the name in OutputPath only when Orientation is 0.
        /// </summary>
        void setPropertyUserAttributes()
        {
            if (ReportBuilder.Decimals == 0)
            {
                beam.SetUserProperty(ReportBuilder.TemplateName, properties.hasHoles);
            }

            if (ReportBuilder.Orientation == 0)
            {
                beam.SetUserProperty(ReportBuilder.OutputPath, properties.hasCuts);
            }
        }
    }
}
