// Stand-in for Boo's runtime library (Boo.Lang, which no package registry serves): the one helper
// that the scripts compiled from another language call.
namespace Boo.Lang.Runtime {

	public static class RuntimeServices {
		// Joins the two operands as text, as '+' does when one of them is a string.
		public static string op_Addition(object left, object right) { return string.Concat(left, right); }
	}
}
