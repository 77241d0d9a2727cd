/*
 * Holds one notch: a part used as a boolean operand, its height and width, an outline point list
 * and point lists for the faces it cuts.
 */
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using System.Collections.Generic;

namespace BranoTec
{
    public class Notch
    {
        public Part BooleanPart;

        public double NotchHeight;

        public double NotchWidth;
        
        public List<List<Point>> PartFacesCutByNotch;

        private List<Point> _Shape;

        public Notch()
        {
        }

        public List<Point> Shape
        {
            get { return this._Shape; }
            set { this._Shape = value; }
        }

        /// <summary>
        /// True only when BooleanPart is set and Shape has at least one point; the dimensions and
        /// face lists are not checked.
        /// </summary>
        public bool Validity
        {
            get { return (BooleanPart != null && this.Shape != null && this.Shape.Count > 0); }
        }
    }
}
