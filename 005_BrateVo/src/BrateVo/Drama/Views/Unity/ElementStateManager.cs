namespace BrateVo.Drama.Views.Unity
{
    /// <summary>
    /// Shows the states of a scene's elements on the views of its scene view.
    /// </summary>
    public class ElementStateManager
    {
        public ElementStateManager(SceneView sceneView)
        {
            SceneView = sceneView;
        }

        public SceneView SceneView { get; private set; }
    }
}
