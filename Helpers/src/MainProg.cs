using System.Reflection;
using System.Runtime.CompilerServices;
[assembly: AssemblyVersion("5.6.0.0")]
