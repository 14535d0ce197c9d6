/*
 * An immutable pair of a word and an integer power. As a struct, its default value has a null word
 * and a power of zero.
 */
namespace Quavazo.Wordseg
{
    public struct GlyphWordUnit
    {
        private string _word;
        private int _power;

        public GlyphWordUnit(string word,int power)
        {
            _word = word;
            _power = power;
        }

        public string Word
        {
            get { return _word; }
        }

        public int Power
        {
            get { return _power; }
        }
    }
}
