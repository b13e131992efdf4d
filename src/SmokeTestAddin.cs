/*
 * Adds a smoke-test window to the Reflector host and keeps it in step with the assembly browser.
 * Load stores the service provider, fetches the host services, registers the window and subscribes
 * to selection changes. On each change the handler maps the selected type declaration to a runtime
 * Type, then either loads it into the control and shows the window or hides the window. Unload
 * detaches the handler and removes the window.
 */
using System;
using System.Windows.Forms;
using Reflector;
using Reflector.CodeModel;

namespace com.privino.reflector {
	public class SmokeTestAddin : IPackage {
		private com.privino.smoketest.SmokeTestControl smoketest_control = new com.privino.smoketest.SmokeTestControl ();

		private IAssemblyBrowser assemblyBrowser;
		private IWindowManager windowManager;
		private ICommandBarManager commandBarManager;
		private IServiceProvider service_provider;
		/// <summary>
		/// Needs Load to have stored the provider first.
		/// </summary>
		private T GetService<T> () {
			return (T)service_provider.GetService(typeof(T));
		}
		
		/// <summary>
		/// For example, namespace "A.B" and name "C" give "A.B.C, " followed by the assembly's
		/// string form.
		/// </summary>
		internal static string GetFullTypeName (ITypeDeclaration declaration, IAssembly assembly) {
			return declaration.Namespace + "." + declaration.Name + ", " + assembly.ToString ();
		}
		#region IPackage Members
		
		public void Load (IServiceProvider serviceProvider) {
			service_provider = serviceProvider;
			assemblyBrowser = this.GetService<IAssemblyBrowser> ();
			commandBarManager = this.GetService<ICommandBarManager> ();
			windowManager = this.GetService<IWindowManager> ();
			windowManager.Windows.Add ("SmokeTest", smoketest_control, ".net SmokeTest - Copyright © 2010-2012 Jane Doe (smoketest.example)");
			assemblyBrowser.ActiveItemChanged += new EventHandler (assemblyBrowser_ActiveItemChanged);
		}
		#endregion
		/// <summary>
		/// Rejects interfaces and value types, so only reference types that are not interfaces
		/// pass.
		/// </summary>
		public static bool IsSmokeTestableDeclaration (ITypeDeclaration declaration) {
			return !declaration.Interface && !declaration.ValueType;
		}
		
		/// <summary>
		/// Tries each loaded assembly in turn and returns the first Type that Type.GetType
		/// resolves. Returns null if the item is not a testable declaration or no assembly resolves
		/// it.
		/// </summary>
		private Type GetSmokeTestableType (object active_item) {
			var declaration = active_item as ITypeDeclaration;
			if (declaration != null && IsSmokeTestableDeclaration (declaration)) {
				var mgr = GetService <IAssemblyManager> ();
				foreach (IAssembly assembly in mgr.Assemblies) {
					var t = Type.GetType (GetFullTypeName (declaration, assembly));
					if (t != null)
						return t;
				}
			}
			return null;
		}

		/// <summary>
		/// Looks the window up by the "SmokeTest" key used in Load.
		/// </summary>
		private void assemblyBrowser_ActiveItemChanged (object sender, EventArgs e) {
			var t = GetSmokeTestableType (assemblyBrowser.ActiveItem);
			if (t != null) {
				smoketest_control.InitializeType (t);
				windowManager.Windows ["SmokeTest"].Visible = true;
			} else
				windowManager.Windows ["SmokeTest"].Visible = false;
		}
		#region IPackage Members
		public void Unload () {
			// A new delegate over the same target and method compares equal to the one added in
			// Load, so this removes that subscription.
			assemblyBrowser.ActiveItemChanged -= new EventHandler (assemblyBrowser_ActiveItemChanged);
			windowManager.Windows.Remove ("SmokeTest");
		}
		#endregion
	}
}
