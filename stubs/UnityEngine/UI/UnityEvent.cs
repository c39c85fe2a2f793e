// Stand-in for UnityEngine.Events.UnityEvent and UnityAction (Unity engine): an event a click calls (the start's click of a button the code built calls Invoke).
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private UnityAction _calls = () => { };

        public void AddListener(UnityAction call)
        {
            _calls += call;
        }

        public void Invoke()
        {
            _calls();
        }
    }
}
