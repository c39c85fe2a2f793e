namespace Alsanor.Futurama
{
    /// <summary>
    /// The prefab an item is shown with, and its view once BoardMediator has created it. view is
    /// null until then.
    /// </summary>
    public class ViewComponent
    {
        public string prefabId;
        public IComponentView view;
    }
}
