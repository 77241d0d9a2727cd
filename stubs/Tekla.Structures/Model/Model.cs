// Stand-in for Tekla.Structures.Model.Model (Tekla Structures Open API): the connection to the open
// model, here the model.xml in the folder named by TEKLA_MODEL_PATH.
namespace Tekla.Structures.Model
{
    /// <summary>The open model.</summary>
    public class Model
    {
        /// <summary>True when TEKLA_MODEL_PATH names a folder holding a model.xml (as when Tekla runs with a model open).</summary>
        public bool GetConnectionStatus()
        {
            return ModelFile.Current != null;
        }

        /// <summary>The model's folder and name.</summary>
        public ModelInfo GetInfo()
        {
            ModelFile file = ModelFile.Current;
            return new ModelInfo { ModelPath = file.Folder, ModelName = file.Name };
        }

        /// <summary>The model's project information.</summary>
        public ProjectInfo GetProjectInfo()
        {
            return new ProjectInfo { ProjectNumber = ModelFile.Current.ProjectNumber };
        }

        /// <summary>The handler of the process's current transformation plane.</summary>
        public WorkPlaneHandler GetWorkPlaneHandler()
        {
            return new WorkPlaneHandler();
        }

        /// <summary>A selector of the model's objects.</summary>
        public ModelObjectSelector GetModelObjectSelector()
        {
            return new ModelObjectSelector();
        }

        /// <summary>Commits the changes made through the API; the stand-in keeps them in memory already.</summary>
        public bool CommitChanges()
        {
            return true;
        }
    }
}
