// Stands in for CodeStage Anti-Cheat Toolkit's obscured types (CodeStage.AntiCheat.ObscuredTypes): plain value
// wrappers converting both ways with int/float/bool, so arithmetic and comparisons work on the value; equal by value.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Keeps the plain int, unlike Anti-Cheat Toolkit's ObscuredInt, which holds the value
    /// encrypted with a key in memory.
    /// </summary>
    public struct ObscuredInt : System.IEquatable<ObscuredInt>
    {
        readonly int v;
        ObscuredInt(int value) { v = value; }
        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt o) { return o.v; }
        public static ObscuredInt operator ++(ObscuredInt o) { return o.v + 1; }
        public static ObscuredInt operator --(ObscuredInt o) { return o.v - 1; }
        public bool Equals(ObscuredInt o) { return v == o.v; }
        public override bool Equals(object o) { return o is ObscuredInt x && x.v == v; }
        public override int GetHashCode() { return v.GetHashCode(); }
        public override string ToString() { return v.ToString(); }
        public string ToString(string format) { return v.ToString(format); }
    }

    /// <summary>
    /// Keeps the plain float, where the toolkit's ObscuredFloat stores it encrypted.
    /// </summary>
    public struct ObscuredFloat : System.IEquatable<ObscuredFloat>
    {
        readonly float v;
        ObscuredFloat(float value) { v = value; }
        public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
        public static implicit operator float(ObscuredFloat o) { return o.v; }
        public static ObscuredFloat operator ++(ObscuredFloat o) { return o.v + 1; }
        public static ObscuredFloat operator --(ObscuredFloat o) { return o.v - 1; }
        public bool Equals(ObscuredFloat o) { return v.Equals(o.v); }
        public override bool Equals(object o) { return o is ObscuredFloat x && x.v.Equals(v); }
        public override int GetHashCode() { return v.GetHashCode(); }
        public override string ToString() { return v.ToString(); }
        public string ToString(string format) { return v.ToString(format); }
    }

    /// <summary>
    /// Keeps the plain bool, where the toolkit's ObscuredBool stores it encrypted.
    /// </summary>
    public struct ObscuredBool : System.IEquatable<ObscuredBool>
    {
        readonly bool v;
        ObscuredBool(bool value) { v = value; }
        public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
        public static implicit operator bool(ObscuredBool o) { return o.v; }
        public bool Equals(ObscuredBool o) { return v == o.v; }
        public override bool Equals(object o) { return o is ObscuredBool x && x.v == v; }
        public override int GetHashCode() { return v.GetHashCode(); }
        public override string ToString() { return v.ToString(); }
    }
}
