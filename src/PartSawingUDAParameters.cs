/*
 * Holds sixteen numeric sawing values for a part: start and end, top and bottom, saw and bevel,
 * each in a first and second variant. Each value has a read-only companion property that supplies
 * its name from ResourceStringTable by a fixed numeric id. The constructor sets every value to 90,
 * so a fresh instance reads as all defaults until callers assign real values.
 */
using Tekla.Structures;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Datatype;
using Tekla.Structures.Filtering;
using Tekla.Structures.Filtering.Categories;


namespace BranoTec
{     
    public class PartSawingUDAParameters
    {
        public PartSawingUDAParameters()
        {
            this.SetValuesToDefault();
        }

        /// <summary>
        /// Each value is a plain auto-property with no range check, so any double, including
        /// negative or NaN, is stored as given.
        /// </summary>
        public double EndBottomBevel1
        { get; set; }
        /// <summary>
        /// Each name getter calls ResourceStringTable.LookupString on every read, with nothing
        /// cached; the id is fixed per property, so the value and its name stay paired by code
        /// alone.
        /// </summary>
        public string EndBottomBevel1NameUDA
        { get { return ResourceStringTable.LookupString(17497); } }

        public double EndBottomBevel2
        { get; set; }
        public string EndBottomBevel2NameUDA
        { get { return ResourceStringTable.LookupString(17500); } }

        public double EndBottomSaw1
        { get; set; }
        public string EndBottomSaw1NameUDA
        { get { return ResourceStringTable.LookupString(17507); } }

        public double EndBottomSaw2
        { get; set; }
        public string EndBottomSaw2NameUDA
        { get { return ResourceStringTable.LookupString(17510); } }

        public double EndTopBevel1
        { get; set; }
        public string EndTopBevel1NameUDA
        { get { return ResourceStringTable.LookupString(17517); } }

        public double EndTopBevel2
        { get; set; }
        public string EndTopBevel2NameUDA
        { get { return ResourceStringTable.LookupString(17520); } }

        public double EndTopSaw1
        { get; set; }
        public string EndTopSaw1NameUDA
        { get { return ResourceStringTable.LookupString(17527); } }

        public double EndTopSaw2
        { get; set; }
        public string EndTopSaw2NameUDA
        { get { return ResourceStringTable.LookupString(17530); } }


        public double StartBottomBevel1
        { get; set; }
        public string StartBottomBevel1NameUDA
        { get { return ResourceStringTable.LookupString(17409); } }

        public double StartBottomBevel2
        { get; set; }
        public string StartBottomBevel2NameUDA
        { get { return ResourceStringTable.LookupString(17412); } }

        public double StartBottomSaw1
        { get; set; }
        public string StartBottomSaw1NameUDA
        { get { return ResourceStringTable.LookupString(17419); } }

        public double StartBottomSaw2
        { get; set; }
        public string StartBottomSaw2NameUDA
        { get { return ResourceStringTable.LookupString(17422); } }


        public double StartTopBevel1
        { get; set; }
        public string StartTopBevel1NameUDA
        { get { return ResourceStringTable.LookupString(17429); } }

        public double StartTopBevel2
        { get; set; }
        public string StartTopBevel2NameUDA
        { get { return ResourceStringTable.LookupString(17432); } }

        public double StartTopSaw1
        { get; set; }
        public string StartTopSaw1NameUDA
        { get { return ResourceStringTable.LookupString(17439); } }

        public double StartTopSaw2
        { get; set; }
        public string StartTopSaw2NameUDA
        { get { return ResourceStringTable.LookupString(17442); } }



        /// <summary>
        /// Called only from the constructor; it assigns all sixteen values, so no property is left
        /// at the double default of zero.
        /// </summary>
        private void SetValuesToDefault()
        {
            // Matches the defaultValue constant in PartSawingUDAParametersInterpreter, so an
            // untouched instance yields no saw or bevel flags there.
            const double defaultValue = 90;
            EndTopSaw1 = defaultValue;

            EndBottomBevel1 = defaultValue;
            EndBottomBevel2 = defaultValue;
            EndBottomSaw1 = defaultValue;
            EndBottomSaw2 = defaultValue;

            EndTopBevel1 = defaultValue;
            EndTopBevel2 = defaultValue;            
            EndTopSaw2 = defaultValue;

            StartBottomBevel1 = defaultValue;
            StartBottomBevel2 = defaultValue;
            StartBottomSaw1 = defaultValue;
            StartBottomSaw2 = defaultValue;

            StartTopBevel1 = defaultValue;
            StartTopBevel2 = defaultValue;
            StartTopSaw1 = defaultValue;
            StartTopSaw2 = defaultValue;
        }
    }
}
