/*
 * Holds the project and route names read from the configuration file.
 */
namespace AutoRequestToolEnCode.AutoDoWork.Model
{
  public  class SelectedNodeInfo
    {
        public string ProjectName { get; set; }

        public string RoutPathName { get; set; }
    }
}
