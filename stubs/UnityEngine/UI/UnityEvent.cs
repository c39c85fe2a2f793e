// Stand-in for UnityEngine.Events.UnityEvent and UnityAction (Unity engine): an event a click would call; nothing clicks here, so a listener is not kept.
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        public void AddListener(UnityAction call)
        {
        }
    }
}
