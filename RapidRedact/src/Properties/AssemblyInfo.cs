using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("RapidRedact")]
[assembly: AssemblyVersion("5.1.0.0")]
[assembly: InternalsVisibleTo("Tests")]
