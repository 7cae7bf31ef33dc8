using System;
using System.Collections.Generic;

namespace BehaviorDesigner.Runtime
{
	/// <summary>
	/// Shared variable holding a string-to-float dictionary. The reference itself is stored and
	/// returned, so every holder shares one dictionary instance.
	/// </summary>
	[System.Serializable]
	public class SharedFloatDic : SharedVariable
	{
		[UnityEngine.SerializeField]
		private Dictionary<string,float> mValue;

		public Dictionary<string,float> Value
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
			mValue = (Dictionary<string, float>)value;
		}

		/// <summary>
		/// Allows the value object to be displayed in the inspector.
		/// </summary>
		/// <returns>The name of the value object.</returns>
		public override string ToString() { return ((mValue == null) ? "null" : mValue.Count + " Objects"); }
		
		/// <summary>
		/// Lets a plain dictionary be assigned where a SharedFloatDic is expected. A null
		/// dictionary gives a variable whose ToString is "null".
		/// </summary>
		public static implicit operator SharedFloatDic(Dictionary<string,float> value)
		{
			SharedFloatDic sharedDic = new SharedFloatDic();
			sharedDic.SetValue(value);
			return sharedDic;
		}
	}
}
