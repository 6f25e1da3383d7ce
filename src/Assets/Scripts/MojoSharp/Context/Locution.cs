/*
 * Pairs an alias with its locution text; the alias cannot change after construction.
 */
namespace MojoSharp.Context
{
    public class Locution
    {
        public string Alias { get; }
        public string Loc { get; private set; }
        
        public Locution(string alias, string locution)
        {
            Alias = alias;
            Loc = locution;
        }
    }
}
