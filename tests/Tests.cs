/*
 * Loads the add-in into a host that lists only the core library's types, then selects types by
 * full name and checks after each whether the add-in's window is visible and what its grid holds;
 * after unloading, it checks that the window has been taken off the host. The process exit code is
 * the number of failed checks.
 */
using System;
using System.Windows.Forms;
using Reflector;

/// <summary>
/// Drives the add-in through the stand-in host.
/// </summary>
class Tests {
	static int passed, failed;

	static void Check (bool ok) {
		if (ok)
			passed++;
		else
			Console.WriteLine ("FAILED: check " + (passed + ++failed));
	}

	static void Main () {
		var host = new Host (new [] { typeof (object).Assembly });
		var addin = new com.privino.reflector.SmokeTestAddin ();
		addin.Load (host);
		host.Show ();
		var window = host ["SmokeTest"];
		var grid = (PropertyGrid)window.Controls [0];
		// Items show their full names, so nested types use "+". If no name matches, the index is
		// -1 and the check fails.
		Func<string, bool> select = name => (host.Browser.SelectedIndex = host.Browser.FindStringExact (name)) >= 0;
		Check (select ("System.Text.StringBuilder") && window.Visible && grid.SelectedObject is System.Text.StringBuilder);
		Check (select ("System.TimeZoneInfo+AdjustmentRule") && !window.Visible);
		// String has no public parameterless constructor, so creating one throws
		// MissingMethodException.
		Check (select ("System.String") && window.Visible && grid.SelectedObject is MissingMethodException);
		Check (select ("System.ICloneable") && !window.Visible);
		addin.Unload ();
		Check (select ("System.Object") && window.Parent == null);
		Console.WriteLine (passed + " passed, " + failed + " failed");
		Environment.Exit (failed);
	}
}
