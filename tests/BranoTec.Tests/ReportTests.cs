using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Model;
using Xunit;

namespace BranoTec.Tests
{
    /// <summary>
    /// The report side: ReportBuilder.RunReport collecting and measuring the parts of the test
    /// model "report" (five box beams: 1 selected, 2 with a mitred end, 3 of class 24790, 4 of class
    /// 24784 with holes, 5 short and without a position), and PropertyComparer sorting them.
    /// </summary>
    public class ReportTests : IDisposable
    {
        readonly Form1 form;

        public ReportTests()
        {
            TestModel.Use("report");
            form = new Form1();
            // The settings OnRunExportClick copies before a run, as the dialog's defaults give them.
            Excel.selectedItems = new ArrayList();
            ReportBuilder.ReportMode = ReportBuilder.ModeAll;
            ReportBuilder.IncludeBeams = true;
            ReportBuilder.IncludeHoles = true;
            ReportBuilder.IncludeCuts = false;
            ReportBuilder.IncludeAssemblies = false;
            ReportBuilder.HoleFilter = 0;
            ReportBuilder.CheckLength = true;
            ReportBuilder.MinimumLength = 500;
            ReportBuilder.Decimals = 0;
            ReportBuilder.Orientation = 0;
            ReportBuilder.TemplateName = ResourceStringTable.LookupString(20021);
            ReportBuilder.OutputPath = ResourceStringTable.LookupString(20031);
        }

        public void Dispose()
        {
            form.Dispose();
        }

        /// <summary>
        /// Runs the report as Form1.RunExport does (beams and columns only, metric) and gives the
        /// ids of the reported parts.
        /// </summary>
        int[] Run(string beamFilter = "", string plateFilter = "", bool plates = false)
        {
            form.numberingValid = true;
            new ReportBuilder(form).RunReport(beamFilter, plateFilter, plates, true, true);
            return ReportBuilder.BeamList.Select(b => b.part.Identifier.ID).OrderBy(i => i).ToArray();
        }

        static BeamParameters Reported(int id)
        {
            return ReportBuilder.BeamList.Single(b => b.part.Identifier.ID == id);
        }

        [Fact]
        public void RunReportTakesThePartsThatPassClassHoleAndLengthFilters()
        {
            ReportBuilder.HoleFilter = 2;
            Assert.Equal(new[] { 1, 2 }, Run());
            Assert.True(form.numberingValid);

            // Measured from the solid: the mitred end is a cut, at 45 degrees instead of square.
            Assert.Equal(0, Reported(1).properties.hasCuts);
            Assert.Equal(90.0, Reported(1).properties.SawAndBevelProperties.EndSawAnglesZ.Single(), 3);
            Assert.Equal(1, Reported(2).properties.hasCuts);
            Assert.Equal(45.0, Reported(2).properties.SawAndBevelProperties.EndSawAnglesZ.Single(), 3);
            // The Z (bevel) lengths are the bevel lengths, not the saw lengths.
            Assert.Equal(100.0, Reported(2).properties.SawAndBevelProperties.EndSawLengthsZ.Single(), 3);
            Assert.Empty(Reported(2).properties.SawAndBevelProperties.EndSawLengthsY);

            // The part's notch attributes: the one it holds is read, a missing one stays 0.
            Reported(1).LoadBeamUDAAnglesParameters();
            PartNotchingUDAParameters notch = Reported(1).PartOperationUDAParameters.NotchDimensionParamaters;
            Assert.Equal(20.5, notch.StartTopHeight1);
            Assert.Equal(0.0, notch.StartTopWidth1);

            // The flags are written back to the parts' user attributes.
            ModelObjectEnumerator parts = new Model().GetModelObjectSelector().GetAllObjects();
            parts.MoveNext();
            parts.MoveNext();
            Part mitred = (Part)parts.Current;
            int hasCuts = -1;
            int hasHoles = -1;
            Assert.True(mitred.GetUserProperty(ReportBuilder.OutputPath, ref hasCuts));
            Assert.True(mitred.GetUserProperty(ReportBuilder.TemplateName, ref hasHoles));
            Assert.Equal(1, hasCuts);
            Assert.Equal(0, hasHoles);

            ReportBuilder.HoleFilter = 1;
            Assert.Equal(new[] { 4 }, Run());
        }

        [Fact]
        public void RunReportTakesTheSelectedPartsOrThoseANamedFilterPasses()
        {
            ReportBuilder.ReportMode = ReportBuilder.ModeSelected;
            Assert.Equal(new[] { 1 }, Run());

            ReportBuilder.ReportMode = ReportBuilder.ModeAll;
            Assert.Equal(new[] { 2 }, Run(beamFilter: "some"));
        }

        [Fact]
        public void PartsOfThePlateFilterAreReportedAsPlates()
        {
            Assert.Equal(new[] { 1, 2, 4 }, Run(plateFilter: "holed", plates: true));

            Assert.True(Reported(4).properties.isPlate);
            Assert.False(Reported(1).properties.isPlate);
        }

        [Fact]
        public void PartsAreSortedByTwoCriteriaOneDescending()
        {
            Run();
            PropertyComparer.criteriumOrder = new List<ListItem>
            {
                new ListItem(ListItem.ItemType.NAME, true),
                new ListItem(ListItem.ItemType.PART_POS, false)
            };

            ReportBuilder.BeamList.Sort(new PropertyComparer());

            Assert.Equal(new[] { "P2", "P1", "P4" }, ReportBuilder.BeamList.Select(b => b.properties.Part_pos));
        }

        [Fact]
        public void PartWithoutPositionNumberStopsTheRun()
        {
            ReportBuilder.CheckLength = false;

            Assert.Contains(5, Run());
            Assert.False(form.numberingValid);
        }
    }
}
