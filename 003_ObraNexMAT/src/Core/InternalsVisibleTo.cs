using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("ObraNex.MAT.Tests")]
