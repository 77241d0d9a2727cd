/*
 * Renders the program's part pictures from the "basic" model, following the steps of
 * Excel.ExportImagesOnly, and checks what they contain. PrepareParts collects the class-1 beams as
 * BeamParameters and registers them with a PartGeometryInterpreterManager under "P" plus their id.
 * It then requests four views and the profile, prepares the geometries and counts the governing
 * area. GeneratePictures adds image generation into the shared GraphicExporter instance, which
 * later tests query by view, side and position. Other tests check single pieces directly: arc and
 * dot fitting, dimension text placement, and PartGeometry's length and end operations on the
 * "notch" model.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Xunit;
using Point = Tekla.Structures.Geometry3d.Point;

namespace BranoTec.Tests
{
    /// <summary>
    /// The view and cross-section pictures, made the way Excel.ExportImagesOnly makes them.
    /// </summary>
    public class PictureTests
    {
        /// <summary>
        /// The four views exported at 800 x 600. The profile is requested and exported separately.
        /// </summary>
        private static readonly List<ViewScanType> Views = new List<ViewScanType>() { ViewScanType.Top, ViewScanType.Front, ViewScanType.Bottom, ViewScanType.Back };

        /// <summary>
        /// The position a picture of the part is named by. The part position is a report property
        /// whose name is a hidden string, so the model holds none; the tests name parts by id.
        /// </summary>
        private static string Position(BeamParameters beam)
        {
            // Part id 2 gives "P2", the key the angle tests look up.
            return "P" + beam.part.Identifier.ID;
        }

        /// <summary>
        /// The first half of Excel.ExportImagesOnly on the model's beams of class 1: parts measured
        /// as ReportBuilder measures them, added to the manager, their views and profile
        /// requested, their geometries prepared and the governing area counted.
        /// </summary>
        private static PartGeometryInterpreterManager PrepareParts(List<BeamParameters> beams)
        {
            // The "has holes"/"has cuts" flags are not written back to the parts here (J9).
            ReportBuilder.Decimals = 1;
            // These ReportBuilder and Excel fields are static, so the values stay set for later
            // tests too.
            ReportBuilder.Orientation = 1;
            Excel.selectedItems = new System.Collections.ArrayList();
            Model model = new Model();
            ModelObjectEnumerator parts = model.GetModelObjectSelector().GetAllObjects();
            while (parts.MoveNext())
            {
                Beam beam = parts.Current as Beam;
                string partClass = string.Empty;
                // GetReportProperty returns false when the beam has no CLASS, so that beam is
                // skipped. partClass starts empty because a ref argument must be assigned.
                if (beam != null && beam.GetReportProperty("CLASS", ref partClass) && partClass == "1")
                {
                    beams.Add(new BeamParameters(beam, model, 0, false, false, false));
                }
            }
            PartGeometryInterpreterManager manager = new PartGeometryInterpreterManager();
            manager.DimensionAreaThickness = 120.0;
            manager.BorderAreaThickness = 3.0;
            // The governing area test adds this 300 to the longest end operation.
            manager.ExtraAreaWidth = 300.0;
            manager.FontSize = 10;
            foreach (BeamParameters beam in beams)
            {
                // Each part is registered under its Position, which names its picture files and is
                // the key its interpreters are fetched by.
                manager.AddPart(beam.part, beam.properties.SawAndBevelProperties, Position(beam), beam.properties.Width, beam.properties.Height);
            }
            RepresentationParameter representation = new RepresentationParameter();
            representation.RepresentationType = PictureContentPurposeType.VIEW_PICTURE;
            representation.OptimizeCrossSection = true;
            // A copy, so adding Profile leaves the static Views list at four views.
            List<ViewScanType> all = new List<ViewScanType>(Views);
            all.Add(ViewScanType.Profile);
            manager.AddRequestedInterpretations(all, representation);
            manager.PrepareGeometries();
            // The governing area is counted only after the geometries are prepared.
            manager.CountGoverningArea();
            return manager;
        }

        /// <summary>
        /// PrepareParts, then the pictures generated into the exporter (angles of cut), as
        /// Excel.ExportImagesOnly does.
        /// </summary>
        private static List<BeamParameters> GeneratePictures(string exportDirectory)
        {
            List<BeamParameters> beams = new List<BeamParameters>();
            // The exporter is one shared instance. It is initialized and given its directory
            // before any image is generated into it.
            GraphicExporter.GetInstance().Initialize();
            GraphicExporter.GetInstance().ExportDirectory = exportDirectory;
            PartGeometryInterpreterManager manager = PrepareParts(beams);
            // Images are generated with angles of cut; the mitre test expects 45 from this.
            manager.GenerateImages(GraphicExporter.GetInstance(), AngleType.AngleOfCut);
            return beams;
        }

        private static int CountDrawnPixels(string file)
        {
            int drawn = 0;
            using (Bitmap bitmap = new Bitmap(file))
            {
                for (int x = 0; x < bitmap.Width; x++)
                {
                    for (int y = 0; y < bitmap.Height; y++)
                    {
                        Color color = bitmap.GetPixel(x, y);
                        // A pixel counts as drawn when any channel is below 250, so white and
                        // near-white background is not counted. A blank white picture gives 0.
                        if (color.R < 250 || color.G < 250 || color.B < 250)
                        {
                            drawn++;
                        }
                    }
                }
            }
            return drawn;
        }

        private static List<string> GetAngleTexts(GraphicInterpreter graphicInterpreter)
        {
            List<string> texts = new List<string>();
            foreach (GraphicInterpretationItem item in graphicInterpreter.Items)
            {
                GraphicInterpretationItemString text = item as GraphicInterpretationItemString;
                // Only string items ending in the degree sign count as angle marks, such as "45°".
                // Other texts are left out.
                if (text != null && text.String.EndsWith("\u00B0"))
                {
                    texts.Add(text.String);
                }
            }
            return texts;
        }

        [Fact]
        public void ExportImagesOnly_writes_each_parts_view_and_cross_section_pictures_with_drawing()
        {
            string exportDirectory = Path.Combine(TestModel.Use("basic"), "images");
            List<BeamParameters> beams = GeneratePictures(exportDirectory);
            // Views go out at 800 x 600 and the profile at 600 x 600, each as its own image file
            // in exportDirectory.
            GraphicExporter.GetInstance().ExportImages(Views, PictureContentPurposeType.VIEW_PICTURE, PicturePlacingPartinenceType.PNGS, 800, 600, string.Empty);
            GraphicExporter.GetInstance().ExportImages(new List<ViewScanType>() { ViewScanType.Profile }, PictureContentPurposeType.VIEW_PICTURE, PicturePlacingPartinenceType.PNGS, 600, 600, string.Empty);

            // The "basic" model holds three beams of class 1.
            Assert.Equal(3, beams.Count);
            foreach (BeamParameters beam in beams)
            {
                List<string> names = new List<string>();
                foreach (ViewScanType view in Views)
                {
                    names.Add(Tools.CreateImageName(view, PartSideTypes.Begin, Position(beam), string.Empty, ".png"));
                    names.Add(Tools.CreateImageName(view, PartSideTypes.End, Position(beam), string.Empty, ".png"));
                }
                // Each part must have nine files: begin and end for each of the four views, plus
                // one profile covering both ends.
                names.Add(Tools.CreateImageName(ViewScanType.Profile, PartSideTypes.BeginAndEnd, Position(beam), string.Empty, ".png"));
                foreach (string name in names)
                {
                    string file = Path.Combine(exportDirectory, name);
                    Assert.True(File.Exists(file), name);
                    // More than 2000 non-white pixels, so the file holds a drawing and not a blank
                    // canvas.
                    Assert.True(CountDrawnPixels(file) > 2000, name);
                }
            }
        }

        [Fact]
        public void Mitred_end_gets_its_angle_mark_in_the_top_view_and_a_square_end_none()
        {
            GeneratePictures(Path.Combine(TestModel.Use("basic"), "images"));
            GraphicExporter exporter = GraphicExporter.GetInstance();

            // Part 2 is cut at 45 degrees at its end and square at its begin.
            List<string> mitredEnd = GetAngleTexts(exporter.GetGraphicInterpreter(ViewScanType.Top, PartSideTypes.End, "P2"));
            // Exactly one angle text, and it reads 45 degrees.
            Assert.Single(mitredEnd);
            Assert.StartsWith("45", mitredEnd[0]);
            Assert.Empty(GetAngleTexts(exporter.GetGraphicInterpreter(ViewScanType.Top, PartSideTypes.Begin, "P2")));
            Assert.Empty(GetAngleTexts(exporter.GetGraphicInterpreter(ViewScanType.Top, PartSideTypes.End, "P1")));
            // Angle marks belong to the top and bottom views only.
            Assert.Empty(GetAngleTexts(exporter.GetGraphicInterpreter(ViewScanType.Front, PartSideTypes.End, "P2")));
        }

        [Fact]
        public void Governing_area_is_the_longest_end_operation_plus_the_extra_width_by_the_tallest_view()
        {
            TestModel.Use("basic");
            // Only the manager's governing area is needed, not the beams. The expected width is
            // 100 + 300 = 400, where 300 is the ExtraAreaWidth that PrepareParts sets.
            PartGeometryInterpreterManager manager = PrepareParts(new List<BeamParameters>());

            // The mitre of part 2 reaches 100 into the part; the profiles are 200 high.
            Assert.Equal(100 + 300, manager.GoverningArea.Width, 3);
            Assert.Equal(200, manager.GoverningArea.Height, 3);
        }

        [Fact]
        public void Angle_arc_and_dot_of_the_mitred_end_keep_their_place_when_fitted_and_drawn()
        {
            GeneratePictures(Path.Combine(TestModel.Use("basic"), "images"));
            GraphicExporter exporter = GraphicExporter.GetInstance();
            GraphicInterpreter top = exporter.GetGraphicInterpreter(ViewScanType.Top, PartSideTypes.End, "P2");
            // The first arc and the first filled circle in P2's top end view. First throws if
            // either is missing.
            GraphicInterpretationItemArc arc = top.Items.OfType<GraphicInterpretationItemArc>().First();
            GraphicInterpretationItemFillCircle dot = top.Items.OfType<GraphicInterpretationItemFillCircle>().First();

            // Fitted to a picture the arc is scaled, not flipped.
            Assert.True(arc.Rectangle.Height > 0);
            // Fitted to an 800 x 600 picture, the arc's box must still have positive height and
            // stay square.
            exporter.ClipGraphicsItemsToArea(top, PictureContentPurposeType.VIEW_PICTURE, 800, 600, true);
            Assert.True(arc.Rectangle.Height > 0);
            Assert.Equal(arc.Rectangle.Width, arc.Rectangle.Height);

            // The dot's box spans its diameter, and it is painted round its centre.
            dot.CalculateBoundingBox();
            Assert.Equal(2 * dot.Radius, dot.BoundingBox.MaxPoint.X - dot.BoundingBox.MinPoint.X, 3);
            int sumX = 0, sumY = 0, count = 0;
            using (Bitmap bitmap = new Bitmap(40, 40))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                // The offset moves the dot's centre to (20, -20), which is expected to paint
                // around pixel (20, 20). A centre at (5, 3), for example, gives the offset (15,
                // -23).
                dot.Draw(graphics, new Vector(20 - dot.CenterPoint.X, -20 - dot.CenterPoint.Y, 0), PictureContentPurposeType.VIEW_PICTURE);
                for (int x = 0; x < 40; x++)
                {
                    for (int y = 0; y < 40; y++)
                    {
                        // Green below 250 marks a drawn pixel. Averaging their coordinates gives
                        // the painted centre, which must fall between 19 and 20 on both axes.
                        if (bitmap.GetPixel(x, y).G < 250)
                        {
                            sumX += x;
                            sumY += y;
                            count++;
                        }
                    }
                }
            }
            Assert.True(count > 0);
            Assert.InRange(sumX / (double)count, 19, 20);
            Assert.InRange(sumY / (double)count, 19, 20);
        }

        [Fact]
        public void Dimension_text_below_the_part_sits_below_its_line()
        {
            GraphicInterpreter graphic = new GraphicInterpreter();
            // The part box runs from (0, -100) to (3000, 100). The dimension below spans the last
            // 100 of its lower edge.
            PartDimensions.GetInstance().Initialize(new AABB(new Point(0, -100, 0), new Point(3000, 100, 0)), graphic, new DimensionShapeParameters());
            DimensionPresentation dimension = new DimensionPresentation();
            dimension.StartPoint = new Point(2900, -100, 0);
            dimension.EndPoint = new Point(3000, -100, 0);
            dimension.DimensionString = "100";
            dimension.TextFont = new Font(FontFamily.GenericSansSerif, 10);
            dimension.LinePen = new Pen(Color.Black);
            dimension.TextPen = new Pen(Color.Black);
            // Drawn downward along (0, -1, 0) with the line at Y -150, inside a box reaching down
            // to -250.
            PartDimensions.GetInstance().DrawHorizontalDimension(dimension, new Vector(0, -1, 0), -150, new AABB(new Point(0, -250, 0), new Point(3300, -100, 0)));

            GraphicInterpretationItemString text = graphic.Items.OfType<GraphicInterpretationItemString>().Single();
            // The text must sit at least half a font height below the line. With a font height of
            // 16, Y must be at most -158. The message shows the actual Y on failure.
            Assert.True(text.Point.Y <= -150 - dimension.TextFont.GetHeight() * 0.5, text.Point.Y.ToString());
        }

        [Fact]
        public void Part_geometry_measures_along_the_part_axis_in_a_view_plane_and_per_part_when_reused()
        {
            TestModel.Use("notch");
            Model model = new Model();
            ModelObjectEnumerator parts = model.GetModelObjectSelector().GetAllObjects();
            // Relies on the notched beam coming first in the enumeration and the cutting block
            // second.
            parts.MoveNext();
            Beam notched = (Beam)parts.Current;
            parts.MoveNext();
            Beam cutter = (Beam)parts.Current;
            bool inverted;
            pelnovel.SetPlane plane = new pelnovel.SetPlane(model);
            // As PartGeometryInterpreter scans the profile view, looking along the part.
            plane.Begin(PartGeometry.GetViewCoordSystem(ViewScanType.Profile, notched, out inverted));
            PartGeometry geometry = new PartGeometry();
            geometry.Initialize(notched);
            // Measured in the profile view plane, the length along the part is 3000.
            Assert.Equal(3000, geometry.PartLength, 3);
            // End restores the plane that was current before Begin.
            plane.End();

            // The notch reaches 100 into the end of part 1; the plain block 2 has none.
            geometry.Initialize(notched);
            Assert.Equal(100, geometry.LongestOperationAtEnd, 3);
            geometry.Initialize(cutter);
            Assert.Equal(0, geometry.LongestOperationAtEnd, 3);
        }
    }
}
