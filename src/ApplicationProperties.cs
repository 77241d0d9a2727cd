/*
 * Reads a structural part's report properties into plain objects. Property takes one part, unboxes
 * its report values into typed members and marks the part as cut when scanned geometry holds
 * cut-plane or boolean faces. PropertyMainPart does the same for the part of a BeamParameters,
 * adding gross length and phase. It also records the value type of each user-defined attribute
 * selected in Excel.selectedItems, in a static dictionary shared by all instances, and copies saw
 * and bevel data from CutAngles. When asked, it also works out flat-part areas. Both classes fetch
 * values by names from ResourceStringTable, so each name must be requested with the
 * report-property type its later cast expects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Model;
using System.Collections;
using pelnovel;
using Model = Tekla.Structures.Model.Model;

namespace BranoTec
{
    // значения свойств детали
    public class Property
    {
        /// <summary>
        /// Builds the values of one part: requests report properties into the shared table, casts
        /// each into its member, then scans the part geometry to set hasCuts. Width, Height, Volume
        /// and the other members are set before the geometry scan, so an exception in the scan
        /// leaves them filled but hasCuts unset.
        /// </summary>
        public Property(Tekla.Structures.Model.Part beam, Tekla.Structures.Model.Model model)
        {
            // Select reads the part's current data from the model before any property is
            // requested, so the values match the model rather than a stale in-memory copy.
            beam.Select();
            this.model = model;
            // свойства детали
            ArrayList doubleAttList = new ArrayList();
            ArrayList stringAttList = new ArrayList();
            ArrayList intAttList = new ArrayList();
            // получаем свойства детали
            startCuts = new List<DataCut>();
            endCuts = new List<DataCut>();

            // The order in which names are added does not matter, because each value is later
            // fetched from reportProperties by the same looked-up name.
            doubleAttList.Add(ResourceStringTable.LookupString(25222));
            doubleAttList.Add(ResourceStringTable.LookupString(25228));
            doubleAttList.Add(ResourceStringTable.LookupString(25237));

            stringAttList.Add(ResourceStringTable.LookupString(25242));
            stringAttList.Add(ResourceStringTable.LookupString(25250));
            stringAttList.Add(ResourceStringTable.LookupString(25265));
            doubleAttList.Add(ResourceStringTable.LookupString(25272));

            doubleAttList.Add(ResourceStringTable.LookupString(27969));
            doubleAttList.Add(ResourceStringTable.LookupString(27974));

            stringAttList.Add(ResourceStringTable.LookupString(27981));
            stringAttList.Add(ResourceStringTable.LookupString(27988));

            doubleAttList.Add(ResourceStringTable.LookupString(27997));
            doubleAttList.Add(ResourceStringTable.LookupString(28008));
            doubleAttList.Add(ResourceStringTable.LookupString(28023));
            doubleAttList.Add(ResourceStringTable.LookupString(27906));

            intAttList.Add(ResourceStringTable.LookupString(20021));
            stringAttList.Add(ResourceStringTable.LookupString(27921));
            stringAttList.Add(ResourceStringTable.LookupString(27924));
            
            // All three calls write into the same reportProperties table, so the double, string
            // and integer names must not overlap.
            beam.GetDoubleReportProperties(doubleAttList, ref reportProperties);
            // String names go into the same Hashtable as the doubles, so a name requested here
            // must not also be in the double list, or one value would overwrite the other.
            beam.GetStringReportProperties(stringAttList, ref reportProperties);
            // Only one integer name is requested; its value is read back below as hasHoles.
            beam.GetIntegerReportProperties(intAttList, ref reportProperties);

            // Each value is unboxed with a direct cast, so a name missing from the table yields
            // null, and the cast of null to Double or int throws; a string name missing from the
            // table simply gives a null string.
            this.Width = (Double)reportProperties[ResourceStringTable.LookupString(25222)];
            this.Height = (Double)reportProperties[ResourceStringTable.LookupString(25228)];
            this.Length = (Double)reportProperties[ResourceStringTable.LookupString(25237)];
            this.Profile = (String)reportProperties[ResourceStringTable.LookupString(25242)];
            this.Assembly_pos = (String)reportProperties[ResourceStringTable.LookupString(25250)];
            this.Part_pos = (String)reportProperties[ResourceStringTable.LookupString(25265)];
            this.Weight = (Double)reportProperties[ResourceStringTable.LookupString(25272)];
            this.Volume = (Double)reportProperties[ResourceStringTable.LookupString(27969)];
            this.Surface = (Double)reportProperties[ResourceStringTable.LookupString(27974)];
            this.Material = (String)reportProperties[ResourceStringTable.LookupString(27981)];
            this.Finish = (String)reportProperties[ResourceStringTable.LookupString(27988)];
            this.end1AngleY = (Double)reportProperties[ResourceStringTable.LookupString(27997)];
            this.end1AngleZ = (Double)reportProperties[ResourceStringTable.LookupString(28008)];
            this.end2AngleY = (Double)reportProperties[ResourceStringTable.LookupString(28023)];
            this.end2AngleZ = (Double)reportProperties[ResourceStringTable.LookupString(27906)];
            // hasHoles holds the integer report value as it comes, with no mapping to 0 or 1 done
            // here.
            this.hasHoles = (int)reportProperties[ResourceStringTable.LookupString(20021)];
            this.Name = (String)reportProperties[ResourceStringTable.LookupString(27921)];
            this.Class_Attr = (String)reportProperties[ResourceStringTable.LookupString(27924)];

            // Initialize must receive the part before Scan runs, because Scan fills the face
            // collections read on the next lines.
            PartGeometry geometry = new PartGeometry();
            geometry.Initialize(beam);
            geometry.Scan();
            // есть ли у детали пропилы
            if (geometry.CutPlanesPartFaces.Count > 0)  { this.hasCuts = 1; return; }    // если есть сечения - без проверок сразу пишем что резано
            if (geometry.BooleanPartPartFaces.Count > 0) { this.hasCuts = 1; return; } // если есть сечения - без проверок сразу пишем что резано
        }
        /// <summary>
        /// Keeps the model passed to the constructor.
        /// </summary>
        Model model;
        // properties
        private String assemblyPos;
        /// <summary>
        /// Assembly position string read from the report properties; it may be null if the name was
        /// not returned.
        /// </summary>
        public String Assembly_pos
        {
            get { return this.assemblyPos; }
            set { this.assemblyPos = value; }
        }
        private String classAttr;

        public String Class_Attr
        {
            get { return this.classAttr; }
            set { this.classAttr = value; }
        }

        /// <summary>
        /// reportProperties is created once per instance and reused as the output table for all
        /// three report-property calls.
        /// </summary>
        private Hashtable reportProperties = new Hashtable();
        /// <summary>
        /// The four end-angle values come straight from double report properties, with no
        /// conversion in this class.
        /// </summary>
        private double end1AngleYValue;


        public double end1AngleY
        {
            get { return this.end1AngleYValue; }
            set { this.end1AngleYValue = value; }
        }
        private double end1AngleZValue;

        public double end1AngleZ
        {
            get { return this.end1AngleZValue; }
            set { this.end1AngleZValue = value; }
        }
        private double end2AngleYValue;

        public double end2AngleY
        {
            get { return this.end2AngleYValue; }
            set { this.end2AngleYValue = value; }
        }
        private double end2AngleZValue;

        public double end2AngleZ
        {
            get { return this.end2AngleZValue; }
            set { this.end2AngleZValue = value; }
        }
        /// <summary>
        /// List created empty by the constructor; this class adds nothing to it.
        /// </summary>
        private List<DataCut> endCutsValue;

        public List<DataCut> endCuts
        {
            get { return this.endCutsValue; }
            set { this.endCutsValue = value; }
        }
        private string finish;

        public string Finish
        {
            get { return this.finish; }
            set { this.finish = value; }
        }
        /// <summary>
        /// Holds 1 when the geometry scan found cut-plane or boolean faces, otherwise 0.
        /// </summary>
        private int hasCutsValue;

        public int hasCuts
        {
            get { return this.hasCutsValue; }
            set { this.hasCutsValue = value; }
        }
        private int hasHolesValue;

        public int hasHoles
        {
            get { return this.hasHolesValue; }
            set { this.hasHolesValue = value; }
        }
        private int hasNotchesValue;

        public int hasNotches
        {
            get { return this.hasNotchesValue; }
            set { this.hasNotchesValue = value; }
        }
        private double height;

        public double Height
        {
            get { return this.height; }
            set { this.height = value; }
        }
        private double length;

        public double Length
        {
            get { return this.length; }
            set { this.length = value; }
        }
        private string material;

        public string Material
        {
            get { return this.material; }
            set { this.material = value; }
        }
        private string name;

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }
        private string partPos;

        public string Part_pos
        {
            get { return this.partPos; }
            set { this.partPos = value; }
        }
        private string profile;

        public string Profile
        {
            get { return this.profile; }
            set { this.profile = value; }
        }
        /// <summary>
        /// Like endCuts, this list is created empty by the constructor.
        /// </summary>
        private List<DataCut> startCutsValue;

        public List<DataCut> startCuts
        {
            get { return this.startCutsValue; }
            set { this.startCutsValue = value; }
        }
        private double surface;

        public double Surface
        {
            get { return this.surface; }
            set { this.surface = value; }
        }
        private double volume;

        public double Volume
        {
            get { return this.volume; }
            set { this.volume = value; }
        }
        private double weight;

        public double Weight
        {
            get { return this.weight; }
            set { this.weight = value; }
        }
        private double width;

        public double Width
        {
            get { return this.width; }
            set { this.width = value; }
        }
    }

    /// <summary>
    /// Collects the export values of the main part of a BeamParameters, including saw and bevel
    /// data and optional flat-part areas. All members are filled once, in the constructor.
    /// </summary>
    public class PropertyMainPart
    {
        private String assemblyPos;
        private String classAttr;
        /// <summary>
        /// One table per instance receives the results of all three report-property calls.
        /// </summary>
        private Hashtable reportProperties = new Hashtable();
        private double end1AngleYValue;
        private double end1AngleZValue;
        private double end2AngleYValue;
        private double end2AngleZValue;
        private double faceAreaGrossValue;
        private double faceAreaNettValue;
        private string finish;
        private int hasCutsValue;
        private int hasHolesValue;
        private double height;
        private bool isPlateValue;
        private double lengthBruto;
        private double lengthNetto;
        private string material;
        private string name;
        private string partPos;
        private int partPhase;
        private string profile;
        /// <summary>
        /// Created first in the constructor, because the constructor writes into its lists with
        /// AddRange and Add rather than replacing them.
        /// </summary>
        private SawAndBevelProperties sawAndBevelProperties;
        private double surface;
        private double volume;
        private double weight;
        private double width;

        // класс для записи всех параметров детали
        public PropertyMainPart(BeamParameters beam, bool isFiltrOn, bool isPlateProfile, bool plateExport)
        {
            // свойства детали
            this.SawAndBevelProperties = new SawAndBevelProperties();
            // The three lists hold report-property names grouped by the type the part is asked
            // for; a name's group must match the cast used when it is read back.
            ArrayList writeFromDoublePartProperties = new ArrayList();
            ArrayList writeFromStringPartProperties = new ArrayList();
            ArrayList writeFromIntPartProperties = new ArrayList();

            writeFromDoublePartProperties.Add(ResourceStringTable.LookupString(25222));
            writeFromDoublePartProperties.Add(ResourceStringTable.LookupString(25228));
            // Same name that Property stores as Length, kept here as the net length.
            writeFromDoublePartProperties.Add(ResourceStringTable.LookupString(25237));            // length netto
            writeFromDoublePartProperties.Add(ResourceStringTable.LookupString(17169));          // length bruto

            writeFromStringPartProperties.Add(ResourceStringTable.LookupString(25242));
            writeFromStringPartProperties.Add(ResourceStringTable.LookupString(25250));
            writeFromStringPartProperties.Add(ResourceStringTable.LookupString(25265));
            writeFromDoublePartProperties.Add(ResourceStringTable.LookupString(25272));

            writeFromDoublePartProperties.Add(ResourceStringTable.LookupString(27969));
            writeFromDoublePartProperties.Add(ResourceStringTable.LookupString(27974));

            writeFromStringPartProperties.Add(ResourceStringTable.LookupString(27981));
            writeFromStringPartProperties.Add(ResourceStringTable.LookupString(27988));

            writeFromDoublePartProperties.Add(ResourceStringTable.LookupString(27997));
            writeFromDoublePartProperties.Add(ResourceStringTable.LookupString(28008));
            writeFromDoublePartProperties.Add(ResourceStringTable.LookupString(28023));
            writeFromDoublePartProperties.Add(ResourceStringTable.LookupString(27906));

            writeFromIntPartProperties.Add(ResourceStringTable.LookupString(20021));
            writeFromStringPartProperties.Add(ResourceStringTable.LookupString(27921));
            writeFromStringPartProperties.Add(ResourceStringTable.LookupString(27924));
            // Second integer name, read back below as PartPhase.
            writeFromIntPartProperties.Add(ResourceStringTable.LookupString(27937));

            // All three calls fill the same reportProperties table, so the names in the three
            // lists must be distinct.
            beam.part.GetDoubleReportProperties(writeFromDoublePartProperties, ref reportProperties);
            // All three calls write into reportProperties, so one name must not appear in two
            // lists.
            beam.part.GetStringReportProperties(writeFromStringPartProperties, ref reportProperties);
            beam.part.GetIntegerReportProperties(writeFromIntPartProperties, ref reportProperties);

            // As in Property, a name missing from the table leaves null, and unboxing it into
            // Double or int throws before any later step runs.
            this.Width = (Double)reportProperties[ResourceStringTable.LookupString(25222)];
            this.Height = (Double)reportProperties[ResourceStringTable.LookupString(25228)];
            this.LengthNetto = (Double)reportProperties[ResourceStringTable.LookupString(25237)];
            this.LengthBruto = (Double)reportProperties[ResourceStringTable.LookupString(17169)];
            this.Profile = (String)reportProperties[ResourceStringTable.LookupString(25242)];
            this.Assembly_pos = (String)reportProperties[ResourceStringTable.LookupString(25250)];
            this.Part_pos = (String)reportProperties[ResourceStringTable.LookupString(25265)];
            this.Weight = (Double)reportProperties[ResourceStringTable.LookupString(25272)];
            this.Volume = (Double)reportProperties[ResourceStringTable.LookupString(27969)];
            this.Surface = (Double)reportProperties[ResourceStringTable.LookupString(27974)];
            this.Material = (String)reportProperties[ResourceStringTable.LookupString(27981)];
            this.Finish = (String)reportProperties[ResourceStringTable.LookupString(27988)];
            this.end1AngleY = (Double)reportProperties[ResourceStringTable.LookupString(27997)];
            this.end1AngleZ = (Double)reportProperties[ResourceStringTable.LookupString(28008)];
            this.end2AngleY = (Double)reportProperties[ResourceStringTable.LookupString(28023)];
            this.end2AngleZ = (Double)reportProperties[ResourceStringTable.LookupString(27906)];
            this.hasHoles = (int)reportProperties[ResourceStringTable.LookupString(20021)];
            this.Name = (String)reportProperties[ResourceStringTable.LookupString(27921)];
            this.Class_Attr = (String)reportProperties[ResourceStringTable.LookupString(27924)];
            this.PartPhase = (int)reportProperties[ResourceStringTable.LookupString(27937)];

            // Here Select runs after the report properties have been read, just before the user
            // properties are fetched.
            beam.part.Select();

            // User attributes are fetched into three separate tables by type, so the type of each
            // attribute can be found by which table holds its name.
            Hashtable userAttributesDouble = new Hashtable();
            beam.part.GetDoubleUserProperties(ref userAttributesDouble);

            Hashtable userAttributesInteger = new Hashtable();
            beam.part.GetIntegerUserProperties(ref userAttributesInteger);

            Hashtable userAttributesString = new Hashtable();
            beam.part.GetStringUserProperties(ref userAttributesString);

            // The dictionary is static on BeamParameters, so it is created once and then shared by
            // every PropertyMainPart, and it grows across all parts processed.
            if (BeamParameters.userAttributeTypes == null)
                BeamParameters.userAttributeTypes = new Dictionary<string, Type>();

            // Only items of type USER_DEFINED are looked at; other selected items are skipped.
            foreach (ListItem item in Excel.selectedItems)
            {
                if (item.type == ListItem.ItemType.USER_DEFINED)
                {
                    Type attributeType = null;

                    // The tables are tested in the order double, int, string, so a name present in
                    // two tables is recorded with the first of these types.
                    if (userAttributesDouble.ContainsKey(item.name))
                        attributeType = typeof(double);
                    else if (userAttributesInteger.ContainsKey(item.name))
                        attributeType = typeof(int);
                    else if (userAttributesString.ContainsKey(item.name))
                        attributeType = typeof(string);

                    // A name found in none of the tables leaves any earlier entry for it
                    // untouched.
                    if (attributeType != null)
                    {
                        // An existing entry is overwritten, so the type from the last part that
                        // has the attribute is the one kept.
                        if (!BeamParameters.userAttributeTypes.ContainsKey(item.name))
                            BeamParameters.userAttributeTypes.Add(item.name, attributeType);
                        else
                            BeamParameters.userAttributeTypes[item.name] = attributeType;
                    }
                }
            }


            // GetAllPartCutAngles must run before any field or getter of CutAngle is read, since
            // it is the only call here that reads the part.
            var CutAngle = new CutAngles();
            CutAngle.GetAllPartCutAngles(beam.part);

            // Bevel values for top and bottom, each with two sides at both ends, are copied one to
            // one.
            this.SawAndBevelProperties.EndBottomBevel2 = CutAngle.EndBottomBevel2;
            this.SawAndBevelProperties.StartBottomBevel2 = CutAngle.StartBottomBevel2;
            this.SawAndBevelProperties.EndBottomBevel1 = CutAngle.EndBottomBevel1;
            this.SawAndBevelProperties.StartBottomBevel1 = CutAngle.StartBottomBevel1;
            this.SawAndBevelProperties.EndTopBevel2 = CutAngle.EndTopBevel2;
            this.SawAndBevelProperties.StartTopBevel2 = CutAngle.StartTopBevel2;
            this.SawAndBevelProperties.EndTopBevel1 = CutAngle.EndTopBevel1;
            this.SawAndBevelProperties.StartTopBevel1 = CutAngle.StartTopBevel1;

            this.SawAndBevelProperties.EndBottomSaw1 = CutAngle.EndBottomSaw1;
            this.SawAndBevelProperties.StartBottomSaw1 = CutAngle.StartBottomSaw1;
            this.SawAndBevelProperties.EndTopSaw2 = CutAngle.EndTopSaw2;
            this.SawAndBevelProperties.StartTopSaw2 = CutAngle.StartTopSaw2;
            this.SawAndBevelProperties.EndTopSaw1 = CutAngle.EndTopSaw1;
            this.SawAndBevelProperties.StartTopSaw1 = CutAngle.StartTopSaw1;
            this.SawAndBevelProperties.EndBottomSaw2 = CutAngle.EndBottomSaw2;
            this.SawAndBevelProperties.StartBottomSaw2 = CutAngle.StartBottomSaw2;


            // The saw cut lengths from CutAngles are stored under the Top cut-length names of
            // SawAndBevelProperties.
            this.SawAndBevelProperties.StartTopCutLength1 = CutAngle.StartSawCutLength1;
            this.SawAndBevelProperties.StartTopCutLength2 = CutAngle.StartSawCutLength2;
            this.SawAndBevelProperties.EndTopCutLength1 = CutAngle.EndSawCutLength1;
            this.SawAndBevelProperties.EndTopCutLength2 = CutAngle.EndSawCutLength2;
            this.SawAndBevelProperties.StartBevelCutLength = CutAngle.StartBevelCutLength;
            this.SawAndBevelProperties.EndBevelCutLength = CutAngle.EndBevelCutLength;

            // The Y angle lists take the saw angles and the Z lists take the bevel angles of each
            // end.
            this.SawAndBevelProperties.StartSawAnglesY = CutAngle.GetSawAnglesAtStart();
            this.SawAndBevelProperties.EndSawAnglesY = CutAngle.GetSawAnglesAtEnd();
            this.SawAndBevelProperties.StartSawAnglesZ = CutAngle.GetBevelAnglesAtStart();
            this.SawAndBevelProperties.EndSawAnglesZ = CutAngle.GetBevelAnglesAtEnd();

            // The Y length lists receive the saw lengths and the Z lists the bevel length of each
            // end. AddRange and Add append, so the target lists must be created by
            // SawAndBevelProperties.
            this.SawAndBevelProperties.StartSawLengthsY.AddRange(CutAngle.GetSawLengthAtStart());
            this.SawAndBevelProperties.EndSawLengthsY.AddRange(CutAngle.GetSawLengthAtEnd());
            this.SawAndBevelProperties.StartSawLengthsZ.Add(CutAngle.StartBevelCutLength);
            this.SawAndBevelProperties.EndSawLengthsZ.Add(CutAngle.EndBevelCutLength);

            // isPlate and the face areas are only worked out when plateExport is true; otherwise
            // isPlate stays false and both areas stay 0.
            if (plateExport)
            {
                this.isPlate = getIsPlate(beam.part, isFiltrOn, isPlateProfile);
            }

            // The part counts as cut if any virtual beam's properties has hasCuts equal to 1, and
            // the loop stops at the first one; with no beams, or none cut, hasCuts stays 0.
            foreach (VirtualBeam virtualBeam in beam.beams)
                if (virtualBeam.properties.hasCuts == 1)
                {
                    this.hasCuts = 1;
                    break;
                }
        }

        public String Assembly_pos
        {
            get { return this.assemblyPos; }
            set { this.assemblyPos = value; }
        }
        public String Class_Attr
        {
            get { return this.classAttr; }
            set { this.classAttr = value; }
        }

        public double end1AngleY
        {
            get { return this.end1AngleYValue; }
            set { this.end1AngleYValue = value; }
        }

        public double end1AngleZ
        {
            get { return this.end1AngleZValue; }
            set { this.end1AngleZValue = value; }
        }

        public double end2AngleY
        {
            get { return this.end2AngleYValue; }
            set { this.end2AngleYValue = value; }
        }

        public double end2AngleZ
        {
            get { return this.end2AngleZValue; }
            set { this.end2AngleZValue = value; }
        }

        /// <summary>
        /// Set only by getIsPlate, as cut length divided by thickness and by 1000000; it is 0 when
        /// the part is not treated as flat.
        /// </summary>
        public double faceAreaGross      //только для плоских деталей
        {
            get { return this.faceAreaGrossValue; }
            set { this.faceAreaGrossValue = value; }
        }

        /// <summary>
        /// Set only by getIsPlate, as Volume divided by thickness and by 1000000.
        /// </summary>
        public double faceAreaNett       //только для плоских деталей по производству
        {
            get { return this.faceAreaNettValue; }
            set { this.faceAreaNettValue = value; }
        }

        public string Finish
        {
            get { return this.finish; }
            set { this.finish = value; }
        }
        

        public int hasCuts
        {
            get { return this.hasCutsValue; }
            set { this.hasCutsValue = value; }
        }

        public int hasHoles
        {
            get { return this.hasHolesValue; }
            set { this.hasHolesValue = value; }
        }

        public double Height
        {
            get { return this.height; }
            set { this.height = value; }
        }
        /// <summary>
        /// Result of getIsPlate, set only when plateExport was true.
        /// </summary>
        public bool isPlate
        {
            get { return this.isPlateValue; }
            set { this.isPlateValue = value; }
        }

        public double LengthBruto
        {
            get { return this.lengthBruto; }
            set { this.lengthBruto = value; }
        }

        public double LengthNetto
        {
            get { return this.lengthNetto; }
            set { this.lengthNetto = value; }
        }

        public string Material
        {
            get { return this.material; }
            set { this.material = value; }
        }

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public string Part_pos
        {
            get { return this.partPos; }
            set { this.partPos = value; }
        }

        /// <summary>
        /// Integer report value read from the second integer name.
        /// </summary>
        public int PartPhase
        {
            get { return this.partPhase; }
            set { this.partPhase = value; }
        }
        public string Profile
        {
            get { return this.profile; }
            set { this.profile = value; }
        }
        /// <summary>
        /// Holds the saw and bevel data copied from CutAngles in the constructor.
        /// </summary>
        public SawAndBevelProperties SawAndBevelProperties
        {
            get { return this.sawAndBevelProperties; }
            set { this.sawAndBevelProperties = value; }
        }

        public double Surface
        {
            get { return this.surface; }
            set { this.surface = value; } 
        }

        public double Volume
        {
            get { return this.volume; }
            set { this.volume = value; }
        }

        public double Weight
        {
            get { return this.weight; }
            set { this.weight = value; }
        }

        public double Width
        {
            get { return this.width; }
            set { this.width = value; }
        }
        // ненулевой угол пересчитывается в угол смены плоскости (90 - |угол|)
        private double roundTo90(double beta)
        {
            // A non-zero angle is replaced by 90 minus its absolute value, and 0 is returned
            // unchanged. For example, 30 gives 60, -30 also gives 60, and 90 gives 0. The zero
            // test goes through Compare.NE, not through !=.
            if (Compare.NE(beta, 0)) beta = (90 - Math.Abs(beta));      // если угол не 0 то говорим, что это угол смены плосоксти
            return beta;
        }

        //проверка рассчитывать ли РАЗВЕРНУТУЮ ПЛОСКОЕ ЧЕРЕЗ TS (проверка профилей для которых заранее известно, что не подадут)
        private bool getIsTSCanCalculateGross(string profile)  
        {
            // Walks the characters upward from 'A' until the current letter equals the looked-up
            // string, and returns true as soon as the profile contains any letter before that one.
            // The looked-up string must be one character reached by this walk for the loop to end.
            for (char letter = 'A'; letter.ToString() != ResourceStringTable.LookupString(27943); letter++)
                if (profile.Contains(letter.ToString())) return true;

            // When no letter matched, the decision falls to the size check in getIsLess.
            return getIsLess(profile);
        }


        // заполняет список углов реза углами осевой пилы и строкой с номерами всех реальных резов 
        private void getSawAngles(double angle1, double angle2, double angleBevel, double lenBevel, ref List<double> SawAngles, ref List<double> RealCuts)
        {
            // Both lists are cleared first, because callers pass them by ref and may reuse them.
            SawAngles.Clear();
            RealCuts.Clear();
            // The test is an exact double comparison. For example, 30 and 60 do not add up to 180,
            // so both are mapped by roundTo90 to 60 and 30, and RealCuts gets the bevel angle and
            // its length.
            if ((angle1 + angle2) != 180)
            {
                SawAngles.Add(roundTo90(angle1));
                SawAngles.Add(roundTo90(angle2));
                RealCuts.Add(angleBevel);
                RealCuts.Add(lenBevel);
            }
            else
            {
                // When the angles add up to 180, only the smaller one is kept. For example, 30 and
                // 150 give 30, which roundTo90 turns into 60; 90 and 90 give 90, which becomes 0.
                double roundedAngle = Math.Min(angle1, angle2);
                roundedAngle = roundTo90(roundedAngle);
                SawAngles.Add(roundedAngle);

                // A mapped angle of 0, as in the 90 and 90 case, stores 0 in RealCuts instead of
                // the bevel angle.
                if (Compare.EQ(roundedAngle, 0))
                    RealCuts.Add(0);  //  EXTERNAL_CUT
                else
                    RealCuts.Add(angleBevel);
            }
        }


        /// <summary>
        /// Decides whether the part counts as flat, and sets faceAreaGross and faceAreaNett when it
        /// does. It relies on Width, Height and Volume, which the constructor has already set from
        /// the report properties.
        /// </summary>
        private bool getIsPlate(Part beam, bool isFiltrOn, bool isPlateProfile)
        {
            //разворотки для плоских деталей
            faceAreaGross = 0;    //развернутая площадь
            // Both areas are reset first, so every path that returns false leaves them at 0.
            faceAreaNett = 0;     // площадь по производству

            // The smaller of Width and Height is used as the thickness.
            double thickness = Math.Min(Width, Height);

            if (isFiltrOn)
            {
                // With the filter on, the caller's isPlateProfile flag alone decides; no
                // profile-type check is made.
                if (!isPlateProfile) return false;

                double cutLength = 0;
                beam.GetReportProperty(ResourceStringTable.LookupString(27945), ref cutLength);

                // For example, a cut length of 2000000 with a thickness of 10 gives 200000,
                // divided by 1000000 this is 0.2.
                faceAreaGross = (cutLength / thickness) / 1000000;
                faceAreaNett = (Volume / thickness) / 1000000;
                return true;
            }
            else
            {
                // Starts empty, so if the report property is not returned, the comparison below
                // fails and the method returns false.
                string profileType = "";
                beam.GetReportProperty(ResourceStringTable.LookupString(27956), ref profileType);

                // Without the filter, the part counts as flat only if the profile type matches
                // this string and getIsTSCanCalculateGross accepts the profile.
                if (profileType == ResourceStringTable.LookupString(28099))
                    if (getIsTSCanCalculateGross(beam.Profile.ProfileString))
                    {
                        double cutLength = 0;
                        beam.GetReportProperty(ResourceStringTable.LookupString(27945), ref cutLength);

                        faceAreaGross = (cutLength / thickness) / 1000000;
                        faceAreaNett = (Volume / thickness) / 1000000;
                        return true;
                    }
                // Reached when the profile type does not match or getIsTSCanCalculateGross rejects
                // the profile.
                return false;
            }
        }

        //проверка через размер профиля
        private bool getIsLess(string profile)
        {
            // The profile string is split on '*', and only the first two parts are used. For
            // example, "40*100" gives 40 and 100.
            string[] sizes = profile.Split(new char[] { '*' });
            // A profile without '*' gives one part, so the result is false.
            if (sizes.Length < 2)
                return false;
            double heightSect = Convert.ToDouble(sizes[0], System.Globalization.CultureInfo.InvariantCulture);
            double widthSect = Convert.ToDouble(sizes[1], System.Globalization.CultureInfo.InvariantCulture);

            // Both limits are strict: "40*100" passes, while "50*100" and "40*150" fail. The
            // comparisons go through Compare.LT.
            if (Compare.LT(heightSect, 50) && Compare.LT(widthSect, 150))
                return true;

            return false;
        }
    }
}
