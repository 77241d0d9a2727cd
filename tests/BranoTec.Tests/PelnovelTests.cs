using System.Collections;
using System.Collections.Generic;
using pelnovel;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Xunit;
using Model = Tekla.Structures.Model.Model;

namespace BranoTec.Tests
{
    /// <summary>
    /// The pelnovel library's rules the measuring rests on: cut angles, work planes, polygon
    /// clipping, sections and the comparison tolerance.
    /// </summary>
    public class PelnovelTests
    {
        /// <summary>
        /// Part 2 of "basic" ends in a vertical cut at 45° in plan (cut plane through (2500,1000)
        /// along (1,1,0)); its start is square. In the part's system (X along it, Y up) the top
        /// cut edge runs from (2450,_,50) to (2550,_,-50): 45° to X, 135° as the end reads it,
        /// 45° at the bottom, a vertical face (bevel 90) and 100 of cut along X.
        /// </summary>
        [Fact]
        public void MitredEndGivesItsSawAngleAndSquareStartStays90()
        {
            CutAngles angles = new CutAngles();
            angles.GetAllPartCutAngles(GetPart(2));

            Assert.Equal(135, angles.EndTopSaw1, 6);
            Assert.Equal(45, angles.EndBottomSaw1, 6);
            Assert.Equal(90, angles.EndTopBevel1, 6);
            Assert.Equal(100, angles.EndSawCutLength1, 6);
            Assert.Equal(90, angles.StartTopSaw1, 6);
            Assert.Equal(90, angles.StartTopBevel1, 6);
        }

        /// <summary>
        /// Plane A: origin (100,0,0), X along global Y, Y along global -X. Plane B inside it:
        /// origin (0,0,10), X along A's X, Y along A's Z (so Z along A's -Y).
        /// </summary>
        [Fact]
        public void NestedPlanesMovePointsInAndBackOut()
        {
            TestModel.Use("basic");
            WorkPlaneHandler handler = new Model().GetWorkPlaneHandler();
            TransformationPlane global = new TransformationPlane();
            handler.SetCurrentTransformationPlane(global);

            Point q = new Point(100, 50, 0);
            SetPlane a = new SetPlane(new Model());
            a.Add(q);
            a.Begin(new Point(100, 0, 0), new Vector(0, 1, 0), new Vector(-1, 0, 0));
            AssertPoint(50, 0, 0, q);

            Point r = new Point(50, 0, 0);
            SetPlane b = new SetPlane(new Model());
            b.Add(new List<Point> { r });
            b.Begin(new CoordinateSystem(new Point(0, 0, 10), new Vector(1, 0, 0), new Vector(0, 0, 1)));
            AssertPoint(50, -10, 0, r);
            AssertPoint(50, 0, 0, q);
            AssertPoint(50, -10, 0, handler.GetCurrentTransformationPlane().TransformationMatrixToLocal.Transform(new Point(100, 50, 0)));

            b.End();
            AssertPoint(50, 0, 0, r);
            a.End();
            AssertPoint(100, 50, 0, q);
            Assert.Same(global, handler.GetCurrentTransformationPlane());
        }

        /// <summary>
        /// A 20 x 10 rectangle from (5,5) cut by an L (20 x 10 foot, 10 x 10 leg on its left):
        /// the L from (5,5) to (20,15), 15 x 5 + 5 x 5 = 100, at the polygons' Z.
        /// </summary>
        [Fact]
        public void OverlappingPolygonsIntersectToTheirCommonArea()
        {
            Polygon rectangle = MakePolygon(5, 5, 25, 5, 25, 15, 5, 15);
            Polygon l = MakePolygon(0, 0, 20, 0, 20, 10, 10, 10, 10, 20, 0, 20);

            List<PolygonOperation.PolygonWithHoles> result = new PolygonOperation().PolygonOperations(rectangle, l, PolygonOperation.PolygonOperationsEnum.INTERSECT);

            Assert.Single(result);
            Polygon contour = result[0].contourPolygon;
            Assert.Equal(6, contour.Points.Count);
            Assert.Equal(100, PolygonOperation.SummaryPolygonArea2D(contour), 6);
            foreach (Point p in contour.Points)
            {
                Assert.InRange(p.X, 5, 20);
                Assert.InRange(p.Y, 5, 15);
                Assert.Equal(7, p.Z);
            }
        }

        [Fact]
        public void CompareToleratesOneThousandth()
        {
            Assert.True(Compare.EQ(10, 10.0009));
            Assert.False(Compare.EQ(10, 10.0011));
            Assert.False(Compare.GT(10.0009, 10));
            Assert.True(Compare.GT(10.0011, 10));
            Assert.False(Compare.LT(10, 10.0009));
            Assert.True(Compare.GE(10, 10.0009));
            Assert.True(Compare.ZR(-0.0009));
            Assert.True(Compare.NZ(0.0011));
        }

        /// <summary>
        /// Part 3 of "basic" (X 0..3000, Y 1950..2050, Z -100..100, a 40 x 40 hole around
        /// (1500,2000) along Z) cut at Z 0: the outer loop (300000) and then the hole (-1600);
        /// cut at Z 500, above it: none (null).
        /// </summary>
        [Fact]
        public void SectionOfABoxWithAHoleGivesOuterLoopThenHole()
        {
            Part part = GetPart(3);

            ArrayList loops = Intersect.IntersectAllFaces(part.GetSolid(), new Point(0, 0, 0), new Point(1, 0, 0), new Point(0, 1, 0));

            Assert.Equal(2, loops.Count);
            Polygon outer = new Polygon { Points = (ArrayList)loops[0] };
            Polygon hole = new Polygon { Points = (ArrayList)loops[1] };
            Assert.Equal(300000, PolygonOperation.SummaryPolygonArea2D(outer), 3);
            Assert.Equal(-1600, PolygonOperation.SummaryPolygonArea2D(hole), 3);
            foreach (Point p in hole.Points)
            {
                Assert.InRange(p.X, 1480 - 1e-6, 1520 + 1e-6);
                Assert.Equal(0, p.Z, 6);
            }
            Assert.Null(Intersect.IntersectAllFaces(part.GetSolid(), new Point(0, 0, 500), new Point(1, 0, 500), new Point(0, 1, 500)));
        }

        /// <summary>
        /// The part of the "basic" model with the id, read through the model in the global plane.
        /// </summary>
        private static Part GetPart(int id)
        {
            TestModel.Use("basic");
            Model model = new Model();
            model.GetWorkPlaneHandler().SetCurrentTransformationPlane(new TransformationPlane());
            ModelObjectEnumerator objects = model.GetModelObjectSelector().GetAllObjects();
            while (objects.MoveNext())
            {
                if (objects.Current is Part && objects.Current.Identifier.ID == id)
                {
                    return (Part)objects.Current;
                }
            }
            return null;
        }

        private static Polygon MakePolygon(params double[] xy)
        {
            Polygon polygon = new Polygon();
            for (int i = 0; i < xy.Length; i += 2)
            {
                polygon.Points.Add(new Point(xy[i], xy[i + 1], 7));
            }
            return polygon;
        }

        private static void AssertPoint(double x, double y, double z, Point p)
        {
            Assert.Equal(x, p.X, 6);
            Assert.Equal(y, p.Y, 6);
            Assert.Equal(z, p.Z, 6);
        }
    }
}
