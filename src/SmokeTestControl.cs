using System;
using System.Reflection;
using System.Windows.Forms;

namespace com.privino.smoketest {
	/// <summary>
	/// Shows a new instance of the class, or what was thrown making it.
	/// </summary>
	public class SmokeTestControl : PropertyGrid {
		public void InitializeType (Type t) {
			try {
				SelectedObject = Activator.CreateInstance (t);
			} catch (TargetInvocationException e) {
				SelectedObject = e.InnerException;
			} catch (Exception e) {
				SelectedObject = e;
			}
		}
	}
}
