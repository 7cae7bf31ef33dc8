// Stands in for BehaviorDesigner's tree components and assets (BehaviorDesigner.Runtime: Behavior, BehaviorTree,
// ExternalBehavior, ExternalBehaviorTree, GlobalVariables). The tree assets are absent, so a tree is a task list
// built in code (AddTask) and run as a sequence, restarting when it ends or a task fails.
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public class Variables
    {
        internal readonly Dictionary<string, SharedVariable> vars = new Dictionary<string, SharedVariable>();
        public SharedVariable GetVariable(string name) { return name != null && vars.TryGetValue(name, out var v) ? v : null; }
        public void SetVariable(string name, SharedVariable item) { item.Name = name; item.IsShared = true; vars[name] = item.Fill(); }
        public void SetVariableValue(string name, object value)
        {
            var v = GetVariable(name);
            if (v == null) SetVariable(name, SharedVariable.Create(value));
            else v.SetValue(SharedVariable.Conv(value, v.ValueType));
        }
    }

    // The global variables asset is absent: it holds the one variable the tasks share, the cover points taken.
    public class GlobalVariables : Variables
    {
        static GlobalVariables instance;
        public static GlobalVariables Instance
        {
            get
            {
                if (instance == null) { instance = new GlobalVariables(); instance.SetVariableValue("m_allNextTarget", new List<Vector3>()); }
                return instance;
            }
        }
    }

    public class ExternalBehavior : Object
    {
        internal readonly Variables variables = new Variables();
        public readonly List<Task> Tasks = new List<Task>();
        public ExternalBehavior AddTask(Task task) { Tasks.Add(task); return this; }
        public SharedVariable GetVariable(string name) { return variables.GetVariable(name); }
        public void SetVariable(string name, SharedVariable item) { variables.SetVariable(name, item); }
        public void SetVariableValue(string name, object value) { variables.SetVariableValue(name, value); }
    }

    public class ExternalBehaviorTree : ExternalBehavior { }

    public abstract class Behavior : MonoBehaviour
    {
        readonly Variables variables = new Variables();
        readonly List<Task> tasks = new List<Task>();
        ExternalBehavior external;
        int current;
        bool running;
        public bool StartWhenEnabled = true;
        public IList<Task> Tasks { get { return tasks.AsReadOnly(); } }

        public SharedVariable GetVariable(string name) { return variables.GetVariable(name); }
        public void SetVariable(string name, SharedVariable item) { variables.SetVariable(name, item); }
        public void SetVariableValue(string name, object value) { variables.SetVariableValue(name, value); }

        // Adds a task at the end of the sequence: it gets this tree as owner, and its SharedVariable fields
        // refer to the tree's variables of their Name (or, unnamed, of the field's name); the rest get their own.
        public Behavior AddTask(Task task)
        {
            task.Owner = this; task.gameObject = gameObject; task.transform = transform;
            foreach (var f in SharedVariable.Fields(task.GetType()))
            {
                var v = (SharedVariable)f.GetValue(task);
                string name = v != null && !string.IsNullOrEmpty(v.Name) ? v.Name : f.Name;
                var tv = GetVariable(name);
                if (tv != null && f.FieldType.IsInstanceOfType(tv)) v = tv;
                else if (v == null) v = ((SharedVariable)System.Activator.CreateInstance(f.FieldType, true)).Fill();
                else if (!string.IsNullOrEmpty(v.Name)) SetVariable(v.Name, v);
                f.SetValue(task, v);
            }
            tasks.Add(task);
            return this;
        }

        public ExternalBehavior ExternalBehavior
        {
            get { return external; }
            set
            {
                bool was = running;
                DisableBehavior();
                tasks.Clear();
                external = value;
                if (value != null)
                {
                    foreach (var kv in value.variables.vars) SetVariable(kv.Key, kv.Value.Copy());
                    foreach (var t in value.Tasks) AddTask(t.Clone());
                }
                if (was) EnableBehavior();
            }
        }

        public void EnableBehavior() { running = true; }

        public void DisableBehavior()
        {
            if (running && current < tasks.Count && tasks[current].started) { tasks[current].started = false; tasks[current].OnEnd(); }
            running = false; current = 0;
        }

        // An instantiated copy loads its tree from the same ExternalBehavior asset.
        public void Awake() { if (external != null && tasks.Count == 0) ExternalBehavior = external; }
        public void OnEnable() { if (StartWhenEnabled) EnableBehavior(); }
        public void OnDisable() { DisableBehavior(); }

        // One tick: OnAwake once per task, then the sequence from the current task until one is Running,
        // fails or the list ends (the next tick starts again from the first task).
        public void Update()
        {
            if (!running) return;
            foreach (var t in tasks.ToArray()) if (!t.awake) { t.awake = true; t.OnAwake(); }
            if (current >= tasks.Count) current = 0;
            while (running && current < tasks.Count)
            {
                var t = tasks[current];
                if (!t.started) { t.started = true; t.OnStart(); }
                var s = t.OnUpdate();
                if (s == TaskStatus.Running) return;
                t.started = false; t.OnEnd();
                current = s == TaskStatus.Success ? current + 1 : tasks.Count;
            }
            current = 0;
        }
    }

    public class BehaviorTree : Behavior { }
}
