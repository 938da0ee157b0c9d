// Stand-in for NodeCanvas (ParadoxNotion): the ActionTask base of the state actions, a minimal state machine that
// runs them, and the editor attributes Name and Category.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace NodeCanvas.Framework
{
    public abstract class ActionTask
    {
        internal FSM fsm;

        protected virtual void OnExecute() { }
        protected virtual void OnUpdate() { }
        protected virtual void OnStop() { }
        protected void SendEvent(string name) => fsm.SendEvent(name);

        internal void Execute() => OnExecute();
        internal void Update() => OnUpdate();
        internal void Stop() => OnStop();
    }

    /// <summary>
    /// Named states, each with one task, made on first mention; transitions (state, event) -> state. Events are taken
    /// on the next update; one with no transition from the current state is dropped.
    /// </summary>
    public class FSM
    {
        readonly Func<string, ActionTask> createTask;
        readonly Dictionary<string, ActionTask> states = new Dictionary<string, ActionTask>();
        readonly Dictionary<(string, string), string> transitions = new Dictionary<(string, string), string>();
        readonly Queue<string> events = new Queue<string>();

        public FSM(Func<string, ActionTask> createTask) { this.createTask = createTask; }

        public string currentStateName { get; private set; }

        public void AddTransition(string from, string eventName, string to)
        {
            State(from);
            State(to);
            transitions[(from, eventName)] = to;
        }

        ActionTask State(string name)
        {
            if (!states.TryGetValue(name, out ActionTask task))
            {
                task = createTask(name);
                task.fsm = this;
                states[name] = task;
            }
            return task;
        }

        public void SendEvent(string name) => events.Enqueue(name);

        public void GoToState(string name)
        {
            events.Clear();
            Enter(name);
        }

        void Enter(string name)
        {
            if (currentStateName != null) states[currentStateName].Stop();
            currentStateName = name;
            Debug.Log("[FSM] enter " + name);
            State(name).Execute();
        }

        public void Update()
        {
            while (events.Count > 0)
            {
                string eventName = events.Dequeue();
                if (currentStateName != null && transitions.TryGetValue((currentStateName, eventName), out string to)) Enter(to);
            }
            if (currentStateName != null) states[currentStateName].Update();
        }
    }
}

namespace ParadoxNotion.Design
{
    [AttributeUsage(AttributeTargets.Class)]
    public class NameAttribute : Attribute
    {
        public NameAttribute(string name) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CategoryAttribute : Attribute
    {
        public CategoryAttribute(string category) { }
    }
}
