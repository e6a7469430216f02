/*
 * Declares an empty wrapper class with only a parameterless constructor.
 */
using System.Runtime.InteropServices.ComTypes;

namespace Proxy {
	internal class ImageManagerIcons_wrapped {
		public ImageManagerIcons_wrapped() {
		}
	}
}
