/*
 * Pair of public counters, an hour count and a post count, both set by its constructor.
 */
namespace Quavazo.AntiSpam
{
    public class AntiPostNode
    {
        public int HourCounter;
        public int PostCounter;

        public AntiPostNode(int hc, int pc)
        {
            HourCounter = hc;
            PostCounter = pc;
        }

    }
}
