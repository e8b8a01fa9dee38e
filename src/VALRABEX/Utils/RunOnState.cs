using UnityEngine;

namespace VALRABEX.Utils
{
    /// <summary>
    /// Runs RunMethod at the chosen point of the component's life: once at Awake or Start, or
    /// every frame at Update.
    /// </summary>
    public abstract class RunOnState : MonoBehaviour
    {
        public enum State
        {
            Awake,
            Start,
            Update
        }

        public State state = State.Update;

        protected void Awake()
        {
            if (state == State.Awake) RunMethod();
        }

        protected void Start()
        {
            if (state == State.Start) RunMethod();
        }

        protected void Update()
        {
            if (state == State.Update) RunMethod();
        }

        public abstract void RunMethod();
    }
}
