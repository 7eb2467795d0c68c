/*
 * Declares an empty class File in the LegacySystem.IO namespace with only a parameterless
 * constructor; Game.cs imports this namespace.
 */
using System.IO;

namespace LegacySystem.IO {
	public class File {
		public File() {
		}
	}
}
