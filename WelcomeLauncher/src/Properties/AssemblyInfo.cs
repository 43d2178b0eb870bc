using System.Reflection;

[assembly: AssemblyProduct(RapidRedact.RapidRedact.ProductName)]
