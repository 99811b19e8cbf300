/*
 * Loads a byte table from an embedded resource once, in the static constructor, and serves
 * length-prefixed UTF-16 strings out of it by byte offset.
 */
using System;
using System.Text;
using System.IO;
using System.Reflection;
using ObraNex;

namespace ObraNex.Measure
{
    internal class ConfigOptions
    {		
		internal static readonly byte[] queryHandle;

		static ConfigOptions()
		{
			if (queryHandle == null)
			{
				string globalResMgrName = "U1BTcG9ydC5NZWFzdXJlJA==";

				// The resource name is stored Base64-encoded and turned into text as UTF-8 before
				// the lookup.
				byte[] buffer = Convert.FromBase64String(globalResMgrName);
				globalResMgrName = Encoding.UTF8.GetString(buffer, 0, buffer.Length);

				// resource file
				Stream fileStream = (Assembly.GetExecutingAssembly()).GetManifestResourceStream(globalResMgrName);
				queryHandle = PackageOptions.FindTreeNode(0x61L, fileStream);
			}
		}

		internal static string BatchBuildMenu(int offset)
		{
			int length = 0;
			// The length prefix takes one, two or four bytes: top bit clear means one byte (0x05
			// gives 5), top bits 10 mean two bytes with the flag masked off (0x81 0x02 gives 258),
			// and top bits 11 mean four bytes with both flag bits masked.
			if ((ConfigOptions.queryHandle[offset] & 0x80) == 0)
			{
				length = ConfigOptions.queryHandle[offset]; offset++;
			}
			else if ((ConfigOptions.queryHandle[offset] & 0x40) == 0)
			{
				length = ((ConfigOptions.queryHandle[offset] & ~0x80) << 8)
					| (ConfigOptions.queryHandle[offset + 1]); offset += 2;
			}
			else
			{
				length = ((ConfigOptions.queryHandle[offset] & ~0xC0) << 24)
					| (ConfigOptions.queryHandle[offset + 1] << 16)
					| (ConfigOptions.queryHandle[offset + 2] << 8)
					| (ConfigOptions.queryHandle[offset + 3]); offset += 4;
			}

			if (length < 1) return string.Empty;

			// The length counts bytes, not characters, so 10 bytes yield 5 UTF-16 characters;
			// interning makes equal results share one instance.
			string query = Encoding.Unicode.GetString(ConfigOptions.queryHandle, offset, length);
			return string.Intern(query);
		}
	}
}
