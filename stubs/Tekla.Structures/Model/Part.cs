// Stand-in for Tekla.Structures.Model.Part (Tekla Structures Open API): a part of the open model,
// read from a <part> element of model.xml; its geometry is handed back in the current plane.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    /// <summary>A part (beam, plate, ...) of the model.</summary>
    public abstract class Part : ModelObject
    {
        /// <summary>The model the part was read from; null for a part made in code.</summary>
        internal ModelFile File;

        /// <summary>Whether the part is selected in the model view.</summary>
        internal bool IsSelected;

        /// <summary>Report properties given in the file, by name, as written.</summary>
        internal readonly Dictionary<string, string> ReportValues = new Dictionary<string, string>();

        /// <summary>User attributes by name: boxed int, double or string.</summary>
        internal readonly Dictionary<string, object> UserValues = new Dictionary<string, object>();

        /// <summary>The part's coordinate system in global coordinates.</summary>
        internal CoordinateSystem GlobalSystem = new CoordinateSystem();

        /// <summary>The solid's faces in global coordinates: each a list of loops (the first the outer one), each a list of points.</summary>
        internal readonly List<List<List<Point>>> GlobalFaces = new List<List<List<Point>>>();

        /// <summary>The part's cutPlane, fitting and booleanPart elements.</summary>
        internal readonly List<XmlElement> Booleans = new List<XmlElement>();

        /// <summary>Creates an empty part.</summary>
        protected Part()
        {
            Profile = new Profile();
            Material = new Material();
        }

        /// <summary>The part's name.</summary>
        public string Name { get; set; }

        /// <summary>The part's class.</summary>
        public string Class { get; set; }

        /// <summary>The part's profile.</summary>
        public Profile Profile { get; set; }

        /// <summary>The part's material.</summary>
        public Material Material { get; set; }

        /// <summary>Reads the part from the model; true when it is a part of the open model.</summary>
        public bool Select()
        {
            return File != null;
        }

        #region Report properties

        /// <summary>
        /// Gives the named report property as text. Returns false and leaves value as it was when
        /// the part has no such property.
        /// </summary>
        public bool GetReportProperty(string name, ref string value)
        {
            string text;
            if (!TryGetReportText(name, out text))
            {
                return false;
            }
            value = text;
            return true;
        }

        /// <summary>
        /// Gives the named report property as a number. Returns false and leaves value as it was
        /// when the part has no such property or it is not a number.
        /// </summary>
        public bool GetReportProperty(string name, ref double value)
        {
            string text;
            double number;
            if (!TryGetReportText(name, out text) || !TryParse(text, out number))
            {
                return false;
            }
            value = number;
            return true;
        }

        /// <summary>Puts every named double report property into values (0.0 where the part has none); true when all were found.</summary>
        public bool GetDoubleReportProperties(ArrayList names, ref Hashtable values)
        {
            bool all = true;
            foreach (string name in names)
            {
                double number = 0.0;
                all &= GetReportProperty(name, ref number);
                values[name] = number;
            }
            return all;
        }

        /// <summary>Puts every named string report property into values ("" where the part has none); true when all were found.</summary>
        public bool GetStringReportProperties(ArrayList names, ref Hashtable values)
        {
            bool all = true;
            foreach (string name in names)
            {
                string text = "";
                all &= GetReportProperty(name, ref text);
                values[name] = text;
            }
            return all;
        }

        /// <summary>Puts every named integer report property into values (0 where the part has none); true when all were found.</summary>
        public bool GetIntegerReportProperties(ArrayList names, ref Hashtable values)
        {
            bool all = true;
            foreach (string name in names)
            {
                double number = 0.0;
                all &= GetReportProperty(name, ref number);
                values[name] = (int)Math.Round(number);
            }
            return all;
        }

        /// <summary>
        /// The text of a report property: the part's report values, then "CLASS" from the class
        /// attribute, then the user attributes (Tekla reports them by name too).
        /// </summary>
        private bool TryGetReportText(string name, out string text)
        {
            if (ReportValues.TryGetValue(name, out text))
            {
                return true;
            }
            if (name == "CLASS" && !string.IsNullOrEmpty(Class))
            {
                text = Class;
                return true;
            }
            return TryGetUserText(name, out text);
        }

        #endregion

        #region User attributes

        /// <summary>Gives the named user attribute; returns false and leaves value as it was when the part has none.</summary>
        public bool GetUserProperty(string name, ref string value)
        {
            string text;
            if (!TryGetUserText(name, out text))
            {
                return false;
            }
            value = text;
            return true;
        }

        /// <summary>Gives the named user attribute as a number; returns false and leaves value as it was when the part has none.</summary>
        public bool GetUserProperty(string name, ref double value)
        {
            string text;
            double number;
            if (!TryGetUserText(name, out text) || !TryParse(text, out number))
            {
                return false;
            }
            value = number;
            return true;
        }

        /// <summary>Gives the named user attribute as an integer; returns false and leaves value as it was when the part has none.</summary>
        public bool GetUserProperty(string name, ref int value)
        {
            string text;
            int number;
            if (!TryGetUserText(name, out text) || !int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
            {
                return false;
            }
            value = number;
            return true;
        }

        /// <summary>Sets the named integer user attribute; it holds for the rest of the process.</summary>
        public bool SetUserProperty(string name, int value)
        {
            UserValues[name] = value;
            return true;
        }

        /// <summary>Puts all the part's double user attributes into values.</summary>
        public bool GetDoubleUserProperties(ref Hashtable values)
        {
            return GetUserProperties(typeof(double), values);
        }

        /// <summary>Puts all the part's integer user attributes into values.</summary>
        public bool GetIntegerUserProperties(ref Hashtable values)
        {
            return GetUserProperties(typeof(int), values);
        }

        /// <summary>Puts all the part's string user attributes into values.</summary>
        public bool GetStringUserProperties(ref Hashtable values)
        {
            return GetUserProperties(typeof(string), values);
        }

        private bool GetUserProperties(Type type, Hashtable values)
        {
            foreach (KeyValuePair<string, object> pair in UserValues)
            {
                if (pair.Value.GetType() == type)
                {
                    values[pair.Key] = pair.Value;
                }
            }
            return true;
        }

        private bool TryGetUserText(string name, out string text)
        {
            object value;
            if (!UserValues.TryGetValue(name, out value))
            {
                text = null;
                return false;
            }
            text = Convert.ToString(value, CultureInfo.InvariantCulture);
            return true;
        }

        #endregion

        #region Geometry

        /// <summary>The part's solid, in the current transformation plane.</summary>
        public Solid GetSolid()
        {
            List<List<List<Point>>> faces = new List<List<List<Point>>>();
            foreach (List<List<Point>> face in GlobalFaces)
            {
                List<List<Point>> loops = new List<List<Point>>();
                foreach (List<Point> loop in face)
                {
                    loops.Add(loop.ConvertAll(p => WorkPlaneHandler.ToCurrent(p)));
                }
                faces.Add(loops);
            }
            return new Solid(faces);
        }

        /// <summary>The part's solid of the given kind; the model file holds one solid per part, handed back for every kind.</summary>
        public Solid GetSolid(Solid.SolidCreationTypeEnum type)
        {
            return GetSolid();
        }

        /// <summary>The part's coordinate system, in the current transformation plane.</summary>
        public CoordinateSystem GetCoordinateSystem()
        {
            return WorkPlaneHandler.ToCurrent(GlobalSystem);
        }

        /// <summary>The part's cut planes, fittings and boolean parts; planes in the current transformation plane.</summary>
        public ModelObjectEnumerator GetBooleans()
        {
            List<ModelObject> result = new List<ModelObject>();
            foreach (XmlElement element in Booleans)
            {
                if (element.Name == "booleanPart")
                {
                    int id = int.Parse(element.GetAttribute("operative"), CultureInfo.InvariantCulture);
                    result.Add(new BooleanPart { OperativePart = File.FindPart(id) });
                }
                else
                {
                    CoordinateSystem system = WorkPlaneHandler.ToCurrent(ModelFile.ReadSystem(element));
                    Plane plane = new Plane { Origin = system.Origin, AxisX = system.AxisX, AxisY = system.AxisY };
                    if (element.Name == "cutPlane")
                    {
                        result.Add(new CutPlane { Plane = plane });
                    }
                    else
                    {
                        result.Add(new Fitting { Plane = plane });
                    }
                }
            }
            return new ModelObjectEnumerator(result);
        }

        #endregion

        private static bool TryParse(string text, out double number)
        {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        }
    }
}
