// Stands in for BehaviorDesigner's shared variables (BehaviorDesigner.Runtime: SharedVariable, SharedVariable<T>, SharedInt/Float/Bool/String/Vector3/Quaternion/Transform/GameObject).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public abstract class SharedVariable
    {
        public string Name { get; set; }
        public bool IsShared { get; set; }
        public abstract object GetValue();
        public abstract void SetValue(object value);

        internal Type ValueType { get { var p = GetType().GetProperty("Value"); return p == null ? typeof(object) : p.PropertyType; } }

        // A variable the tasks fill with .Value.Add/.Value.Clear starts as an empty container.
        internal SharedVariable Fill()
        {
            var t = ValueType;
            if (GetValue() == null && t != typeof(string) && !typeof(UnityEngine.Object).IsAssignableFrom(t) && typeof(IEnumerable).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                SetValue(Activator.CreateInstance(t));
            return this;
        }

        internal SharedVariable Copy()
        {
            var v = (SharedVariable)Activator.CreateInstance(GetType(), true);
            v.Name = Name; v.IsShared = IsShared;
            object o = GetValue();
            if (o is Array a) o = a.Clone();
            else if (o is ICollection) try { o = Activator.CreateInstance(o.GetType(), o); } catch (MissingMethodException) { }
            v.SetValue(o);
            return v.Fill();
        }

        internal static object Conv(object v, Type t)
        {
            if (v == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t.IsInstanceOfType(v)) return v;
            if (t.IsEnum) return Enum.ToObject(t, v);
            if (v is IConvertible && (t.IsPrimitive || t == typeof(string))) return System.Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
            if (t == typeof(Transform) && v is GameObject g) return g.transform;
            if (t == typeof(GameObject) && v is Component c) return c.gameObject;
            return v;
        }

        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
        internal static FieldInfo[] Fields(Type type)
        {
            if (fields.TryGetValue(type, out var r)) return r;
            var l = new List<FieldInfo>();
            for (var t = type; t != null; t = t.BaseType)
                l.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => typeof(SharedVariable).IsAssignableFrom(f.FieldType)));
            return fields[type] = l.ToArray();
        }

        // The SharedVariable class (the game's own ones too) whose Value holds a value of this type.
        static readonly Dictionary<Type, Type> kinds = new Dictionary<Type, Type>();
        internal static SharedVariable Create(object value)
        {
            if (value is Enum) value = System.Convert.ToInt32(value);
            if (value is double d) value = (float)d;
            var vt = value == null ? typeof(object) : value.GetType();
            if (!kinds.TryGetValue(vt, out var k))
            {
                var all = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null); } })
                    .Where(x => typeof(SharedVariable).IsAssignableFrom(x) && !x.IsAbstract && !x.ContainsGenericParameters && x.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                    .Select(x => (x, p: x.GetProperty("Value")?.PropertyType)).Where(x => x.p != null).ToList();
                k = all.Where(x => x.p == vt).Concat(all.Where(x => x.p != typeof(object) && x.p.IsAssignableFrom(vt))).Select(x => x.x).FirstOrDefault() ?? typeof(SharedObjectValue);
                kinds[vt] = k;
            }
            var v = (SharedVariable)Activator.CreateInstance(k, true);
            v.SetValue(value);
            return v;
        }
    }

    public abstract class SharedVariable<T> : SharedVariable
    {
        protected T mValue;
        public virtual T Value { get { return mValue; } set { mValue = value; } }
        public override object GetValue() { return Value; }
        /// <summary>
        /// Converts the value through Conv before storing it, so a double can become a float, a
        /// GameObject can become a Transform, and null can become the type's default.
        /// BehaviorDesigner's own SetValue casts the value straight to T, so there such mismatches
        /// throw.
        /// </summary>
        public override void SetValue(object value) { Value = (T)Conv(value, typeof(T)); }
        public override string ToString() { return Value == null ? "null" : Value.ToString(); }
    }

    public class SharedInt : SharedVariable<int> { public static implicit operator SharedInt(int value) { return new SharedInt { mValue = value }; } }
    public class SharedFloat : SharedVariable<float> { public static implicit operator SharedFloat(float value) { return new SharedFloat { mValue = value }; } }
    public class SharedBool : SharedVariable<bool> { public static implicit operator SharedBool(bool value) { return new SharedBool { mValue = value }; } }
    public class SharedString : SharedVariable<string> { public static implicit operator SharedString(string value) { return new SharedString { mValue = value }; } }
    public class SharedVector3 : SharedVariable<Vector3> { public static implicit operator SharedVector3(Vector3 value) { return new SharedVector3 { mValue = value }; } }
    public class SharedQuaternion : SharedVariable<Quaternion> { public static implicit operator SharedQuaternion(Quaternion value) { return new SharedQuaternion { mValue = value }; } }
    public class SharedTransform : SharedVariable<Transform> { public static implicit operator SharedTransform(Transform value) { return new SharedTransform { mValue = value }; } }
    public class SharedGameObject : SharedVariable<GameObject> { public static implicit operator SharedGameObject(GameObject value) { return new SharedGameObject { mValue = value }; } }
    internal class SharedObjectValue : SharedVariable<object> { }
}
