// The tests build scenes and run scripts the way the host does.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]
