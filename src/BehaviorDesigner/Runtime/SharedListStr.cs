using UnityEngine;
using System;
using System.Collections.Generic;

namespace BehaviorDesigner.Runtime
{
	/// <summary>
	/// Internal shared variable over a list of strings. GetValue and Value return the stored list
	/// itself, not a copy.
	/// </summary>
	[System.Serializable]
	internal class SharedListStr : SharedVariable
	{
		[SerializeField]
		private List<string> mValue;

		public List<string> Value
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
			// A non-null value of another type throws InvalidCastException. Null is stored as is.
			mValue = (List<string>)value;
		}

		/// <summary>
		/// Allows the value object to be displayed in the inspector.
		/// </summary>
		/// <returns>The name of the value object.</returns>
		public override string ToString() { return ((mValue == null) ? "null" : mValue.Count + " Objects"); }
		
		public static implicit operator SharedListStr(List<string> value)
		{
			SharedListStr sharedList = new SharedListStr();
			sharedList.SetValue(value);
			return sharedList;
		}
	}
}
