// A stand-in for the host program: its add-in API and a form that loads add-ins.
using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using Reflector.CodeModel;

namespace Reflector.CodeModel {
	public interface IAssembly { }
	public interface ITypeDeclaration { string Namespace { get; } string Name { get; } bool Interface { get; } bool ValueType { get; } }
}

namespace Reflector {
	public interface IPackage { void Load (IServiceProvider serviceProvider); void Unload (); }
	public interface IAssemblyBrowser { object ActiveItem { get; } event EventHandler ActiveItemChanged; }
	public interface IAssemblyManager { IEnumerable Assemblies { get; } }
	public interface ICommandBarManager { }
	public interface IWindowManager { Host Windows { get; } }

	/// <summary>
	/// A type or an assembly as the browser lists it.
	/// </summary>
	public class Item : ITypeDeclaration, IAssembly {
		private object item;
		public Item (object item) {
			this.item = item;
		}
		private Type Type { get { return item as Type; } }
		public string Namespace { get { return Type.Namespace; } }
		public string Name { get { return Type.Name; } }
		public bool Interface { get { return Type.IsInterface; } }
		public bool ValueType { get { return Type.IsValueType; } }
		public override string ToString () {
			return Type != null ? Type.FullName : ((Assembly)item).FullName;
		}
	}

	/// <summary>
	/// Lists its assemblies' types, loads the add-ins among them and docks their windows.
	/// </summary>
	public class Host : Form, IServiceProvider, IAssemblyBrowser, IAssemblyManager, IWindowManager {
		public ListBox Browser = new ListBox ();
		public event EventHandler ActiveItemChanged = delegate { };

		public Host (Assembly [] assemblies) {
			Width = 900;
			Browser.Dock = DockStyle.Fill;
			Controls.Add (Browser);
			Browser.SelectedIndexChanged += delegate { ActiveItemChanged (this, EventArgs.Empty); };
			foreach (var assembly in assemblies)
				foreach (var t in assembly.GetExportedTypes ()) {
					Browser.Items.Add (new Item (t));
					if (typeof (IPackage).IsAssignableFrom (t) && !t.IsAbstract) {
						var package = (IPackage)Activator.CreateInstance (t);
						package.Load (this);
						FormClosed += delegate { package.Unload (); };
					}
				}
		}

		public new object GetService (Type t) {
			return t.IsInstanceOfType (this) ? this : null;
		}

		public object ActiveItem { get { return Browser.SelectedItem; } }

		public IEnumerable Assemblies { get { return Array.ConvertAll (AppDomain.CurrentDomain.GetAssemblies (), a => new Item (a)); } }

		public Host Windows { get { return this; } }

		public void Add (string identifier, Control content, string caption) {
			var box = new GroupBox { Name = identifier, Text = caption, Dock = DockStyle.Right, Width = 450, Visible = false };
			content.Dock = DockStyle.Fill;
			box.Controls.Add (content);
			Controls.Add (box);
		}

		public void Remove (string identifier) {
			Controls.RemoveByKey (identifier);
		}

		public Control this [string identifier] { get { return Controls [identifier]; } }

		static void Main (string [] args) {
			Application.Run (new Host (Array.ConvertAll (args, path => Assembly.LoadFrom (path))));
		}
	}
}
