namespace Graphics.Objects
{
    public abstract partial class AbstractGObject
    {
        /// <summary>
        /// The dispatcher of the object's WPF component (null before the component exists);
        /// typed object as Editors' base declares it, the callers cast it to Dispatcher.
        /// </summary>
        public override object DispatcherObject => _component?.Dispatcher;
    }
}
