/*
 * Maps a value to one encode character and its accepted decode characters.
 */
using System.Collections.Generic;

namespace WinLicenseNet.Base32
{
	internal class SymbolDefinition
	{
		public int Value { get; set; }
		public IEnumerable<char> DecodeSymbols { get; set; }
		public char EncodeSymbol { get; set; }
	}
}
