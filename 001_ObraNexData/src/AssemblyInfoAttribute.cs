/*
 * Hides the assembly from COM, declares it CLS-compliant, and defines an attribute that discards
 * its string argument.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
[assembly: ComVisible(false)]
[assembly: CLSCompliant(true)]

namespace ObraNex.Data
{
	internal class AssemblyInfoAttribute : Attribute
	{
		public AssemblyInfoAttribute(string str)
		{
		}
	}
}
