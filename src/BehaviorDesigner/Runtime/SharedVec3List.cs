using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
	/// <summary>
	/// Shared variable over a list of Vector3 points. The implicit conversion wraps the given list
	/// without copying it. An empty list shows "0 Objects"; a null one shows "null".
	/// </summary>
	[System.Serializable]
	public class SharedVec3List : SharedVariable
	{
		[SerializeField]
		private List<Vector3> mValue;

		public List<Vector3> Value
		{
			get { return mValue; }
			set { mValue = value; }
		}

		/// <summary>
		/// Clone the variable.
		/// </summary>
		public override object GetValue()
		{
			return mValue;
		}

		/// <summary>
		/// Sets the value of the SharedVariable.
		/// </summary>
		/// <param name="value">The value to set the SharedVariable to.</param>
		public override void SetValue(object value)
		{
			// Throws InvalidCastException for a non-null value that is not a List of Vector3.
			mValue = (List<Vector3>)value;
		}

		/// <summary>
		/// Allows the value object to be displayed in the inspector.
		/// </summary>
		/// <returns>The name of the value object.</returns>
		public override string ToString() { return ((mValue == null) ? "null" : mValue.Count + " Objects"); }
		
		public static implicit operator SharedVec3List(List<Vector3> value)
		{
			SharedVec3List sharedList = new SharedVec3List();
			sharedList.SetValue(value);
			return sharedList;
		}
	}
}
