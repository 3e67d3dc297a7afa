// Build file: the tests reach the program's internal members (AppData.Save/Load).
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("CalviVel.Tests")]
