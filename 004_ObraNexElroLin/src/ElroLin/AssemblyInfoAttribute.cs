/*
 * An attribute that takes one string and keeps nothing of it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using DevExpress.Xpf.Core;

namespace ElroLin
{
	class AssemblyInfoAttribute : Attribute
	{
		// has string as parameter
		public AssemblyInfoAttribute(string str)
		{

		}

	}
}
