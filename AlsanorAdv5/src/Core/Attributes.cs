using System;
using UnityEngine;

namespace Alsanor.Adv5.Core {

	/// <summary>
	/// Attribute used to expose a method to be invoked in the editor.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class ExposeMethodInEditorAttribute : Attribute {
		public bool PlayModeOnly;
		public string Name;

		/// <summary>
		/// Defaults to play mode only with no display name.
		/// </summary>
		public ExposeMethodInEditorAttribute() {
			PlayModeOnly = true;
			Name = null;
		}
		/// <summary>
		/// Called with no arguments this overload clashes with the parameterless constructor, so
		/// the bare attribute always resolves to that one.
		/// </summary>
		public ExposeMethodInEditorAttribute(bool playModeOnly = true) {
			PlayModeOnly = playModeOnly;
			Name = null;
		}
		public ExposeMethodInEditorAttribute(string name) {
			PlayModeOnly = true;
			Name = name;
		}
		public ExposeMethodInEditorAttribute(string name, bool playModeOnly) {
			PlayModeOnly = playModeOnly;
			Name = name;
		}
	}

	/// <summary>
	/// Marker only; it carries no data and its effect lies wholly in the code that checks for it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
	public class JsonIgnoreSerializationAttribute : Attribute {

	}

	/// <summary>
	/// Attribute to display a ReadOnly member variable in the in the property inspector
	///
	/// see https://wiki.unity3d.com/index.php/ReadOnlyAttribute
	/// Required by ReadOnlyDrawer in Editor/PropertyDrawers/ReadOnlyDrawer
	/// </summary>
	[AttributeUsage(AttributeTargets.Enum | AttributeTargets.Field)]
	public class ReadOnlyAttribute : PropertyAttribute {
	}
}
