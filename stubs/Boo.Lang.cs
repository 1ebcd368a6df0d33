// A plain stand-in of Boo.Lang's runtime (Boo.Lang is not served on NuGet): only the member that src/ calls.
using System;

namespace Boo.Lang.Runtime {

	public static class RuntimeServices {
		// The value when it already is of that type, else the value converted to it.
		public static object Coerce(object value, Type toType) {
			return toType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, toType);
		}
	}
}
