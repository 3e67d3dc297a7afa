using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("CalviVel.Tests")]
