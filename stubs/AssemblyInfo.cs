// Lets the tests read the stand-ins' own state (sounds played, objects alive).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("tests")]
