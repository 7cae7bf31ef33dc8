// Stands in for BehaviorDesigner's tree components and assets (BehaviorDesigner.Runtime: Behavior, BehaviorTree,
// ExternalBehavior, ExternalBehaviorTree, GlobalVariables). The tree assets are absent, so a tree is built in code:
// an asset's RootTask (the host's tables build them). The tree runs from its root each tick until a task is
// running, and starts again when it ends.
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
        public Task RootTask;
        public SharedVariable GetVariable(string name) { return variables.GetVariable(name); }
        public void SetVariable(string name, SharedVariable item) { variables.SetVariable(name, item); }
        public void SetVariableValue(string name, object value) { variables.SetVariableValue(name, value); }
    }

    public class ExternalBehaviorTree : ExternalBehavior { }

    public abstract class Behavior : MonoBehaviour
    {
        readonly Variables variables = new Variables();
        [System.NonSerialized] Task root;
        ExternalBehavior external;
        bool running;
        public bool StartWhenEnabled = true;

        public SharedVariable GetVariable(string name) { return variables.GetVariable(name); }
        public void SetVariable(string name, SharedVariable item) { variables.SetVariable(name, item); }
        public void SetVariableValue(string name, object value) { variables.SetVariableValue(name, value); }

        // A task and its children get this tree as owner, and their SharedVariable fields refer to the tree's
        // variables of their Name (or, unnamed, of the field's name); the rest get their own.
        Task Bind(Task task)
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
            if (task is ParentTask p) foreach (var c in p.Children) Bind(c);
            return task;
        }

        public ExternalBehavior ExternalBehavior
        {
            get { return external; }
            set
            {
                bool was = running;
                DisableBehavior();
                root = null;
                external = value;
                if (value != null)
                {
                    foreach (var kv in value.variables.vars) SetVariable(kv.Key, kv.Value.Copy());
                    if (value.RootTask != null) root = Bind(value.RootTask.Clone());
                }
                if (was) EnableBehavior();
            }
        }

        public void EnableBehavior() { running = true; }

        // Ends the running tasks; the tree starts again from its root when enabled.
        public void DisableBehavior()
        {
            if (running) foreach (var t in All(root)) if (t.started) { t.started = false; t.OnEnd(); }
            running = false;
        }

        static IEnumerable<Task> All(Task t)
        {
            if (t == null) yield break;
            yield return t;
            if (t is ParentTask p) foreach (var c in p.Children) foreach (var d in All(c)) yield return d;
        }

        // An instantiated copy loads its tree from the same ExternalBehavior asset.
        public void Awake() { if (external != null && root == null) ExternalBehavior = external; }
        public void OnEnable() { if (StartWhenEnabled) EnableBehavior(); }
        public void OnDisable() { DisableBehavior(); }

        // One tick: OnAwake once per task, then the tree from its root (or from the running task).
        public void Update()
        {
            if (!running || root == null) return;
            foreach (var t in All(root)) if (!t.awake) { t.awake = true; t.OnAwake(); }
            if (!root.started) { root.started = true; root.OnStart(); }
            if (root.OnUpdate() != TaskStatus.Running && running) { root.started = false; root.OnEnd(); }
        }
    }

    public class BehaviorTree : Behavior { }
}
