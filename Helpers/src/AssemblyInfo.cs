using System.Reflection;


[assembly: AssemblyVersion("5.3.0.0")]
