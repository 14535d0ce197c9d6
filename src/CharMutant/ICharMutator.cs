/*
 * Declares a single operation that turns one string into another.
 */
namespace Quavazo.CharMutant
{
    public interface ICharMutator
    {
        string Mutate(string text);
    }
}
