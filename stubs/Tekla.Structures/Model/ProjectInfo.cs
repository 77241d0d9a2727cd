// Stand-in for Tekla.Structures.Model.ProjectInfo (Tekla Structures Open API): the open model's project data.
namespace Tekla.Structures.Model
{
    /// <summary>Project information of the open model.</summary>
    public class ProjectInfo
    {
        /// <summary>The project number (the projectNumber attribute of model.xml).</summary>
        public string ProjectNumber { get; set; }
    }
}
