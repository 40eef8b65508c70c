using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("WeltaNex.Tests")]
