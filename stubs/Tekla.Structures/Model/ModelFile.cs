// Part of the Tekla Structures stand-in (no Tekla type): reads the open model, the file model.xml in
// the folder named by TEKLA_MODEL_PATH, once per process and again when that variable changes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    /// <summary>The model read from model.xml (format in README.md); all points in it are global.</summary>
    internal sealed class ModelFile
    {
        private static readonly object sync = new object();
        private static string loadedPath;
        private static ModelFile loaded;

        /// <summary>The model folder (full path).</summary>
        internal readonly string Folder;

        /// <summary>The model's name, with its extension.</summary>
        internal readonly string Name;

        /// <summary>The project number.</summary>
        internal readonly string ProjectNumber;

        /// <summary>Advanced options by name.</summary>
        internal readonly Dictionary<string, string> Options = new Dictionary<string, string>();

        /// <summary>The material names the material catalog offers, in file order.</summary>
        internal readonly List<string> Materials = new List<string>();

        /// <summary>Named selection filters: the part ids each one passes.</summary>
        internal readonly Dictionary<string, List<int>> Filters = new Dictionary<string, List<int>>();

        /// <summary>The parts, in file order.</summary>
        internal readonly List<Part> Parts = new List<Part>();

        /// <summary>
        /// The open model, or null when TEKLA_MODEL_PATH is not set or its folder holds no model.xml.
        /// Read once and kept (with the changes made to it) until the variable names another folder.
        /// </summary>
        internal static ModelFile Current
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("TEKLA_MODEL_PATH");
                lock (sync)
                {
                    if (path != loadedPath)
                    {
                        loadedPath = path;
                        loaded = string.IsNullOrEmpty(path) || !File.Exists(Path.Combine(path, "model.xml"))
                            ? null
                            : new ModelFile(path);
                    }
                    return loaded;
                }
            }
        }

        private ModelFile(string folder)
        {
            Folder = Path.GetFullPath(folder);
            XmlDocument document = new XmlDocument();
            document.Load(Path.Combine(Folder, "model.xml"));
            XmlElement root = document.DocumentElement;
            Name = root.GetAttribute("name");
            ProjectNumber = root.GetAttribute("projectNumber");
            foreach (XmlElement element in root.SelectNodes("option"))
            {
                Options[element.GetAttribute("name")] = element.GetAttribute("value");
            }
            foreach (XmlElement element in root.SelectNodes("material"))
            {
                Materials.Add(element.GetAttribute("name"));
            }
            foreach (XmlElement element in root.SelectNodes("filter"))
            {
                List<int> ids = new List<int>();
                foreach (string id in element.GetAttribute("parts").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    ids.Add(int.Parse(id, CultureInfo.InvariantCulture));
                }
                Filters[element.GetAttribute("name")] = ids;
            }
            foreach (XmlElement element in root.SelectNodes("part"))
            {
                Parts.Add(ReadPart(element));
            }
        }

        /// <summary>The part with the given id, or null.</summary>
        internal Part FindPart(int id)
        {
            return Parts.Find(p => p.Identifier.ID == id);
        }

        private Part ReadPart(XmlElement element)
        {
            string type = element.GetAttribute("type");
            Part part;
            if (type == "Beam")
            {
                part = new Beam();
            }
            else if (type == "ContourPlate")
            {
                part = new ContourPlate();
            }
            else
            {
                throw new InvalidDataException("model.xml: unknown part type '" + type + "'");
            }
            part.File = this;
            part.Identifier = new Identifier(int.Parse(element.GetAttribute("id"), CultureInfo.InvariantCulture));
            part.IsSelected = element.GetAttribute("selected") == "true";
            part.Name = element.GetAttribute("name");
            part.Class = element.GetAttribute("class");
            part.Profile.ProfileString = element.GetAttribute("profile");
            part.Material.MaterialString = element.GetAttribute("material");
            foreach (XmlElement report in element.SelectNodes("report"))
            {
                part.ReportValues[report.GetAttribute("name")] = report.GetAttribute("value");
            }
            foreach (XmlElement user in element.SelectNodes("user"))
            {
                part.UserValues[user.GetAttribute("name")] = ParseUserValue(user.GetAttribute("value"));
            }
            XmlElement system = element.SelectSingleNode("coordinateSystem") as XmlElement;
            if (system != null)
            {
                part.GlobalSystem = ReadSystem(system);
            }
            foreach (XmlElement face in element.SelectNodes("face"))
            {
                List<List<Point>> loops = new List<List<Point>>();
                foreach (XmlElement loop in face.SelectNodes("loop"))
                {
                    List<Point> points = new List<Point>();
                    foreach (string text in loop.InnerText.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        points.Add(ParsePoint(text));
                    }
                    loops.Add(points);
                }
                part.GlobalFaces.Add(loops);
            }
            foreach (XmlElement boolean in element.SelectNodes("cutPlane|fitting|booleanPart"))
            {
                part.Booleans.Add(boolean);
            }
            return part;
        }

        /// <summary>A coordinate system from an element's origin, axisX and axisY attributes.</summary>
        internal static CoordinateSystem ReadSystem(XmlElement element)
        {
            return new CoordinateSystem(ParsePoint(element.GetAttribute("origin")),
                new Vector(ParsePoint(element.GetAttribute("axisX"))),
                new Vector(ParsePoint(element.GetAttribute("axisY"))));
        }

        /// <summary>A point written "x y z".</summary>
        private static Point ParsePoint(string text)
        {
            string[] parts = text.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            return new Point(double.Parse(parts[0], CultureInfo.InvariantCulture),
                double.Parse(parts[1], CultureInfo.InvariantCulture),
                double.Parse(parts[2], CultureInfo.InvariantCulture));
        }

        /// <summary>A user attribute's value: an int when written as a whole number, a double when a number, else the text.</summary>
        private static object ParseUserValue(string text)
        {
            int i;
            if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
            {
                return i;
            }
            double d;
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                return d;
            }
            return text;
        }
    }
}
