// Lets the test project reach the program's internal classes.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("RenmeTo.Tests")]
