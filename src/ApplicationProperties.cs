using System;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Model;
using System.Collections;
using pelnovel;
using Model = Tekla.Structures.Model.Model;
using StringLookup = ResourceStringTable;

namespace BranoTec
{
    // значения свойств детали
    public class Property
    {
        /// <summary>
        /// Reads one part's report properties into the public fields and marks hasCuts when its
        /// geometry has cut-plane or boolean faces. startCuts and endCuts start empty here.
        /// </summary>
        public Property(Tekla.Structures.Model.Part beam, Tekla.Structures.Model.Model model)
        {
            // Selects the part before its report properties are read.
            beam.Select();
            this.asu = model;
            // свойства детали
            ArrayList doubleAttList = new ArrayList();
            ArrayList stringAttList = new ArrayList();
            ArrayList intAttList = new ArrayList();
            // получаем свойства детали
            startCuts = new List<DataCut>();
            endCuts = new List<DataCut>();

            // The order in which names are added does not matter, because each value is later
            // fetched from ast by the same looked-up name.
            doubleAttList.Add(StringLookup.LookupString(25222));
            doubleAttList.Add(StringLookup.LookupString(25228));
            doubleAttList.Add(StringLookup.LookupString(25237));

            stringAttList.Add(StringLookup.LookupString(25242));
            stringAttList.Add(StringLookup.LookupString(25250));
            stringAttList.Add(StringLookup.LookupString(25265));
            doubleAttList.Add(StringLookup.LookupString(25272));

            doubleAttList.Add(StringLookup.LookupString(27969));
            doubleAttList.Add(StringLookup.LookupString(27974));

            stringAttList.Add(StringLookup.LookupString(27981));
            stringAttList.Add(StringLookup.LookupString(27988));

            doubleAttList.Add(StringLookup.LookupString(27997));
            doubleAttList.Add(StringLookup.LookupString(28008));
            doubleAttList.Add(StringLookup.LookupString(28023));
            doubleAttList.Add(StringLookup.LookupString(27906));

            intAttList.Add(StringLookup.LookupString(20021));
            stringAttList.Add(StringLookup.LookupString(27921));
            stringAttList.Add(StringLookup.LookupString(27924));
            
            // All three calls write into the same ast table, so the double, string and integer
            // names must not overlap.
            beam.GetDoubleReportProperties(doubleAttList, ref ast);
            beam.GetStringReportProperties(stringAttList, ref ast);
            beam.GetIntegerReportProperties(intAttList, ref ast);

            // Each unboxing cast throws if a name was not returned or the value is of another
            // type. A missing key yields null, and casting null to Double throws
            // NullReferenceException.
            this.Width = (Double)ast[StringLookup.LookupString(25222)];
            this.Height = (Double)ast[StringLookup.LookupString(25228)];
            this.Length = (Double)ast[StringLookup.LookupString(25237)];
            this.Profile = (String)ast[StringLookup.LookupString(25242)];
            this.Assembly_pos = (String)ast[StringLookup.LookupString(25250)];
            this.Part_pos = (String)ast[StringLookup.LookupString(25265)];
            this.Weight = (Double)ast[StringLookup.LookupString(25272)];
            this.Volume = (Double)ast[StringLookup.LookupString(27969)];
            this.Surface = (Double)ast[StringLookup.LookupString(27974)];
            this.Material = (String)ast[StringLookup.LookupString(27981)];
            this.Finish = (String)ast[StringLookup.LookupString(27988)];
            this.end1AngleY = (Double)ast[StringLookup.LookupString(27997)];
            this.end1AngleZ = (Double)ast[StringLookup.LookupString(28008)];
            this.end2AngleY = (Double)ast[StringLookup.LookupString(28023)];
            this.end2AngleZ = (Double)ast[StringLookup.LookupString(27906)];
            this.hasHoles = (int)ast[StringLookup.LookupString(20021)];
            this.Name = (String)ast[StringLookup.LookupString(27921)];
            this.Class_Attr = (String)ast[StringLookup.LookupString(27924)];

            // The geometry is scanned before the cut checks can read its face lists.
            PartGeometry geometry = new PartGeometry();
            geometry.Initialize(beam);
            geometry.Scan();
            // есть ли у детали пропилы
            if (geometry.CutPlanesPartFaces.Count > 0)  { this.hasCuts = 1; return; }    // если есть сечения - без проверок сразу пишем что резано
            if (geometry.BooleanPartPartFaces.Count > 0) { this.hasCuts = 1; return; } // если есть сечения - без проверок сразу пишем что резано
        }
        Model asu;
        // properties
        private String asv;
        public String Assembly_pos
        {
            get { return this.asv; }
            set { this.asv = value; }
        }
        private String asw;

        public String Class_Attr
        {
            get { return this.asw; }
            set { this.asw = value; }
        }

        /// <summary>
        /// ast is created once per instance and reused as the output table for all three
        /// report-property calls.
        /// </summary>
        private Hashtable ast = new Hashtable();
        private double asx;


        public double end1AngleY
        {
            get { return this.asx; }
            set { this.asx = value; }
        }
        private double asy;

        public double end1AngleZ
        {
            get { return this.asy; }
            set { this.asy = value; }
        }
        private double asz;

        public double end2AngleY
        {
            get { return this.asz; }
            set { this.asz = value; }
        }
        private double ata;

        public double end2AngleZ
        {
            get { return this.ata; }
            set { this.ata = value; }
        }
        private List<DataCut> atb;

        public List<DataCut> endCuts
        {
            get { return this.atb; }
            set { this.atb = value; }
        }
        private string atc;

        public string Finish
        {
            get { return this.atc; }
            set { this.atc = value; }
        }
        private int atd;

        public int hasCuts
        {
            get { return this.atd; }
            set { this.atd = value; }
        }
        private int ate;

        public int hasHoles
        {
            get { return this.ate; }
            set { this.ate = value; }
        }
        private int atf;

        public int hasNotches
        {
            get { return this.atf; }
            set { this.atf = value; }
        }
        private double atg;

        public double Height
        {
            get { return this.atg; }
            set { this.atg = value; }
        }
        private double ath;

        public double Length
        {
            get { return this.ath; }
            set { this.ath = value; }
        }
        private string ati;

        public string Material
        {
            get { return this.ati; }
            set { this.ati = value; }
        }
        private string atj;

        public string Name
        {
            get { return this.atj; }
            set { this.atj = value; }
        }
        private string atk;

        public string Part_pos
        {
            get { return this.atk; }
            set { this.atk = value; }
        }
        private string atl;

        public string Profile
        {
            get { return this.atl; }
            set { this.atl = value; }
        }
        private List<DataCut> atm;

        public List<DataCut> startCuts
        {
            get { return this.atm; }
            set { this.atm = value; }
        }
        private double atn;

        public double Surface
        {
            get { return this.atn; }
            set { this.atn = value; }
        }
        private double ato;

        public double Volume
        {
            get { return this.ato; }
            set { this.ato = value; }
        }
        private double atp;

        public double Weight
        {
            get { return this.atp; }
            set { this.atp = value; }
        }
        private double atq;

        public double Width
        {
            get { return this.atq; }
            set { this.atq = value; }
        }
    }

    public class PropertyMainPart
    {
        private String ats;
        private String att;
        private Hashtable atr = new Hashtable();
        private double atu;
        private double atv;
        private double atw;
        private double atx;
        private double aty;
        private double atz;
        private string aua;
        private int aub;
        private int auc;
        private double aud;
        private bool aue;
        private double auf;
        private double aug;
        private string auh;
        private string aui;
        private string auj;
        private int auk;
        private string aul;
        private SawAndBevelProperties aum;
        private double aun;
        private double auo;
        private double aup;
        private double auq;

        // класс для записи всех параметров детали
        public PropertyMainPart(BeamParameters beam, bool isFiltrOn, bool isPlateProfile, bool plateExport)
        {
            // свойства детали
            this.SawAndBevelProperties = new SawAndBevelProperties();
            ArrayList writeFromDoublePartProperties = new ArrayList();
            ArrayList writeFromStringPartProperties = new ArrayList();
            ArrayList writeFromIntPartProperties = new ArrayList();

            writeFromDoublePartProperties.Add(StringLookup.LookupString(25222));
            writeFromDoublePartProperties.Add(StringLookup.LookupString(25228));
            writeFromDoublePartProperties.Add(StringLookup.LookupString(25237));            // length netto
            // The gross length is read next to the net length so that both can be reported.
            writeFromDoublePartProperties.Add(StringLookup.LookupString(17169));          // length bruto

            writeFromStringPartProperties.Add(StringLookup.LookupString(25242));
            writeFromStringPartProperties.Add(StringLookup.LookupString(25250));
            writeFromStringPartProperties.Add(StringLookup.LookupString(25265));
            writeFromDoublePartProperties.Add(StringLookup.LookupString(25272));

            writeFromDoublePartProperties.Add(StringLookup.LookupString(27969));
            writeFromDoublePartProperties.Add(StringLookup.LookupString(27974));

            writeFromStringPartProperties.Add(StringLookup.LookupString(27981));
            writeFromStringPartProperties.Add(StringLookup.LookupString(27988));

            writeFromDoublePartProperties.Add(StringLookup.LookupString(27997));
            writeFromDoublePartProperties.Add(StringLookup.LookupString(28008));
            writeFromDoublePartProperties.Add(StringLookup.LookupString(28023));
            writeFromDoublePartProperties.Add(StringLookup.LookupString(27906));

            writeFromIntPartProperties.Add(StringLookup.LookupString(20021));
            writeFromStringPartProperties.Add(StringLookup.LookupString(27921));
            writeFromStringPartProperties.Add(StringLookup.LookupString(27924));
            writeFromIntPartProperties.Add(StringLookup.LookupString(27937));

            // All three calls fill the same atr table, so the names in the three lists must be
            // distinct.
            beam.part.GetDoubleReportProperties(writeFromDoublePartProperties, ref atr);
            beam.part.GetStringReportProperties(writeFromStringPartProperties, ref atr);
            beam.part.GetIntegerReportProperties(writeFromIntPartProperties, ref atr);

            this.Width = (Double)atr[StringLookup.LookupString(25222)];
            this.Height = (Double)atr[StringLookup.LookupString(25228)];
            this.LengthNetto = (Double)atr[StringLookup.LookupString(25237)];
            this.LengthBruto = (Double)atr[StringLookup.LookupString(17169)];
            this.Profile = (String)atr[StringLookup.LookupString(25242)];
            this.Assembly_pos = (String)atr[StringLookup.LookupString(25250)];
            this.Part_pos = (String)atr[StringLookup.LookupString(25265)];
            this.Weight = (Double)atr[StringLookup.LookupString(25272)];
            this.Volume = (Double)atr[StringLookup.LookupString(27969)];
            this.Surface = (Double)atr[StringLookup.LookupString(27974)];
            this.Material = (String)atr[StringLookup.LookupString(27981)];
            this.Finish = (String)atr[StringLookup.LookupString(27988)];
            this.end1AngleY = (Double)atr[StringLookup.LookupString(27997)];
            this.end1AngleZ = (Double)atr[StringLookup.LookupString(28008)];
            this.end2AngleY = (Double)atr[StringLookup.LookupString(28023)];
            this.end2AngleZ = (Double)atr[StringLookup.LookupString(27906)];
            this.hasHoles = (int)atr[StringLookup.LookupString(20021)];
            this.Name = (String)atr[StringLookup.LookupString(27921)];
            this.Class_Attr = (String)atr[StringLookup.LookupString(27924)];
            // PartPhase is cast to int, so the phase name must be in the integer list above.
            this.PartPhase = (int)atr[StringLookup.LookupString(27937)];

            beam.part.Select();

            Hashtable userAttributesDouble = new Hashtable();
            beam.part.GetDoubleUserProperties(ref userAttributesDouble);

            Hashtable userAttributesInteger = new Hashtable();
            beam.part.GetIntegerUserProperties(ref userAttributesInteger);

            Hashtable userAttributesString = new Hashtable();
            beam.part.GetStringUserProperties(ref userAttributesString);

            // userAttributeTypes is static and shared by every instance. It is created on first
            // use and later parts add to it or overwrite it.
            if (BeamParameters.userAttributeTypes == null)
                BeamParameters.userAttributeTypes = new Dictionary<string, Type>();

            // Only selected items of the user-defined type are typed. The double table is checked
            // first, then integer, then string. A name found in none of them is left out of the
            // map.
            foreach (ListItem item in Excel.selectedItems)
            {
                if (item.type == ListItem.ItemType.USER_DEFINED)
                {
                    Type typeToAS = null;

                    if (userAttributesDouble.ContainsKey(item.name))
                        typeToAS = typeof(double);
                    else if (userAttributesInteger.ContainsKey(item.name))
                        typeToAS = typeof(int);
                    else if (userAttributesString.ContainsKey(item.name))
                        typeToAS = typeof(string);

                    if (typeToAS != null)
                    {
                        // If the same attribute name is later found on a part with a different
                        // type, the last type found replaces the earlier one.
                        if (!BeamParameters.userAttributeTypes.ContainsKey(item.name))
                            BeamParameters.userAttributeTypes.Add(item.name, typeToAS);
                        else
                            BeamParameters.userAttributeTypes[item.name] = typeToAS;
                    }
                }
            }


            var CutAngle = new CutAngles();
            CutAngle.GetAllPartCutAngles(beam.part);

            // The bevel, saw and length values are copied one by one from CutAngles into the
            // report properties.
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


            this.SawAndBevelProperties.StartTopCutLength1 = CutAngle.StartSawCutLength1;
            this.SawAndBevelProperties.StartTopCutLength2 = CutAngle.StartSawCutLength2;
            this.SawAndBevelProperties.EndTopCutLength1 = CutAngle.EndSawCutLength1;
            this.SawAndBevelProperties.EndTopCutLength2 = CutAngle.EndSawCutLength2;
            this.SawAndBevelProperties.StartBevelCutLength = CutAngle.StartBevelCutLength;
            this.SawAndBevelProperties.EndBevelCutLength = CutAngle.EndBevelCutLength;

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

            // isPlate and the face areas are set only when plateExport is true. Otherwise isPlate
            // stays false and both areas stay 0.
            if (plateExport)
            {
                this.isPlate = getIsPlate(beam.part, isFiltrOn, isPlateProfile);
            }

            // The main part is marked as cut if any of its virtual beams has cuts. The loop stops
            // at the first match, and hasCuts stays 0 if none has cuts.
            foreach (VirtualBeam VB in beam.beams)
                if (VB.properties.hasCuts == 1)
                {
                    this.hasCuts = 1;
                    break;
                }
        }

        public String Assembly_pos
        {
            get { return this.ats; }
            set { this.ats = value; }
        }
        public String Class_Attr
        {
            get { return this.att; }
            set { this.att = value; }
        }

        public double end1AngleY
        {
            get { return this.atu; }
            set { this.atu = value; }
        }

        public double end1AngleZ
        {
            get { return this.atv; }
            set { this.atv = value; }
        }

        public double end2AngleY
        {
            get { return this.atw; }
            set { this.atw = value; }
        }

        public double end2AngleZ
        {
            get { return this.atx; }
            set { this.atx = value; }
        }

        /// <summary>
        /// Holds the gross face area in m². It is set only by getIsPlate.
        /// </summary>
        public double faceAreaGross      //только для плоских деталей
        {
            get { return this.aty; }
            set { this.aty = value; }
        }

        /// <summary>
        /// Holds the net face area in m², derived from Volume. It is set only by getIsPlate.
        /// </summary>
        public double faceAreaNett       //только для плоских деталей по производству
        {
            get { return this.atz; }
            set { this.atz = value; }
        }

        public string Finish
        {
            get { return this.aua; }
            set { this.aua = value; }
        }
        

        public int hasCuts
        {
            get { return this.aub; }
            set { this.aub = value; }
        }

        public int hasHoles
        {
            get { return this.auc; }
            set { this.auc = value; }
        }

        public double Height
        {
            get { return this.aud; }
            set { this.aud = value; }
        }
        public bool isPlate
        {
            get { return this.aue; }
            set { this.aue = value; }
        }

        public double LengthBruto
        {
            get { return this.auf; }
            set { this.auf = value; }
        }

        public double LengthNetto
        {
            get { return this.aug; }
            set { this.aug = value; }
        }

        public string Material
        {
            get { return this.auh; }
            set { this.auh = value; }
        }

        public string Name
        {
            get { return this.aui; }
            set { this.aui = value; }
        }

        public string Part_pos
        {
            get { return this.auj; }
            set { this.auj = value; }
        }

        public int PartPhase
        {
            get { return this.auk; }
            set { this.auk = value; }
        }
        public string Profile
        {
            get { return this.aul; }
            set { this.aul = value; }
        }
        public SawAndBevelProperties SawAndBevelProperties
        {
            get { return this.aum; }
            set { this.aum = value; }
        }

        public double Surface
        {
            get { return this.aun; }
            set { this.aun = value; } 
        }

        public double Volume
        {
            get { return this.auo; }
            set { this.auo = value; }
        }

        public double Weight
        {
            get { return this.aup; }
            set { this.aup = value; }
        }

        public double Width
        {
            get { return this.auq; }
            set { this.auq = value; }
        }
        // ненулевой угол пересчитывается в угол смены плоскости (90 - |угол|)
        private double roundTo90(double beta)
        {
            // Only a non-zero angle is converted. For example, -30 and 30 both become 60, while 0
            // stays 0.
            if (Compare.NE(beta, 0)) beta = (90 - Math.Abs(beta));      // если угол не 0 то говорим, что это угол смены плосоксти
            return beta;
        }

        //проверка рассчитывать ли РАЗВЕРНУТУЮ ПЛОСКОЕ ЧЕРЕЗ TS (проверка профилей для которых заранее известно, что не подадут)
        private bool getIsTSCanCalculteGross(string profile)  
        {
            // Walks the characters upward from 'A' and returns true as soon as the profile
            // contains one of them. The loop stops only when the character's string equals the
            // looked-up string. That string must therefore be a single character reached after
            // 'A', or the loop keeps running through every char value.
            for (char dopSimbol = 'A'; dopSimbol.ToString() != StringLookup.LookupString(27943); dopSimbol++)
                if (profile.Contains(dopSimbol.ToString())) return true;

            // Only profiles that contain none of those characters reach the size check.
            return getIsLess(profile);
        }


        // заполняет список углов реза углами осевой пилы и строкой с номерами всех реальных резов 
        private void getSawAngles(double angle1, double angle2, double angleBevel, double lenBevel, ref List<double> SawAngles, ref List<double> RealCuts)
        {
            SawAngles.Clear();
            RealCuts.Clear();
            // Uses an exact double comparison, unlike the Compare helpers used elsewhere. Angles
            // that sum to 180 only within rounding take the two-angle branch.
            if ((angle1 + angle2) != 180)
            {
                // When the two angles do not sum to 180, both are converted and the bevel angle
                // and bevel length are recorded together.
                SawAngles.Add(roundTo90(angle1));
                SawAngles.Add(roundTo90(angle2));
                RealCuts.Add(angleBevel);
                RealCuts.Add(lenBevel);
            }
            else
            {
                // When the angles sum to 180, only the smaller one is kept. For example, 30 and
                // 150 keep 30, which roundTo90 turns into 60.
                double roundedAngle = Math.Min(angle1, angle2);
                roundedAngle = roundTo90(roundedAngle);
                SawAngles.Add(roundedAngle);

                // A converted angle of 0 means the original angle was 0, and 0 is recorded in
                // place of the bevel angle.
                if (Compare.EQ(roundedAngle, 0))
                    RealCuts.Add(0);  //  EXTERNAL_CUT
                else
                    RealCuts.Add(angleBevel);
            }
        }


        /// <summary>
        /// Decides whether the part is reported as flat and sets faceAreaGross and faceAreaNett.
        /// Both areas are reset to 0 first, so a part that returns false never keeps values from an
        /// earlier call.
        /// </summary>
        private bool getIsPlate(Part beam, bool isFiltrOn, bool isPlateProfile)
        {
            //разворотки для плоских деталей
            faceAreaGross = 0;    //развернутая площадь
            faceAreaNett = 0;     // площадь по производству

            // The smaller of Width and Height is taken as the plate thickness. Dividing a volume
            // by it gives a face area. For example, 40,000,000 mm³ / 20 mm = 2,000,000 mm², and
            // the 1000000 divisor turns that into 2 m². A zero thickness gives infinity or NaN,
            // not an exception.
            double width = Math.Min(Width, Height);

            if (isFiltrOn)
            {
                // When the filter is on, the caller's isPlateProfile alone decides whether the
                // part is flat. The profile type is not read in this branch.
                if (!isPlateProfile) return false;

                double cutLength = 0;
                beam.GetReportProperty(StringLookup.LookupString(27945), ref cutLength);

                // The gross area comes from the report property read into cutLength, and the net
                // area from the part's Volume. Both use the same thickness and unit divisor.
                faceAreaGross = (cutLength / width) / 1000000;
                faceAreaNett = (Volume / width) / 1000000;
                return true;
            }
            else
            {
                string profileType = "";
                beam.GetReportProperty(StringLookup.LookupString(27956), ref profileType);

                // Without the filter, the part counts as flat only if the profile type matches
                // this string and getIsTSCanCalculteGross accepts the profile.
                if (profileType == StringLookup.LookupString(28099))
                    if (getIsTSCanCalculteGross(beam.Profile.ProfileString))
                    {
                        double cutLength = 0;
                        beam.GetReportProperty(StringLookup.LookupString(27945), ref cutLength);

                        faceAreaGross = (cutLength / width) / 1000000;
                        faceAreaNett = (Volume / width) / 1000000;
                        return true;
                    }
                return false;
            }
        }

        //проверка через размер профиля
        private bool getIsLess(string profile)
        {
            string[] SerSize = profile.Split(new char[] { '*' });
            if (SerSize.Length < 2)
                return false;
            double heightSect = Convert.ToDouble(SerSize[0], System.Globalization.CultureInfo.InvariantCulture);
            double widthSect = Convert.ToDouble(SerSize[1], System.Globalization.CultureInfo.InvariantCulture);

            // Both limits must hold. For example, "40*100" returns true, while "40*200" and
            // "60*100" return false.
            if (Compare.LT(heightSect, 50) && Compare.LT(widthSect, 150))
                return true;

            return false;
        }
    }
}
