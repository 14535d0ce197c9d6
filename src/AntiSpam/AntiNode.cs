/*
 * Pair of per-address counters, hourly and per-minute, that WebAntiSpam.ClickSpam clears and
 * increments.
 */
namespace Quavazo.AntiSpam
{
    public class AntiNode
    {
        public int HourCounter;
        public int MiniteCounter;

        public AntiNode(int hc, int mc)
        {
            HourCounter = hc;
            MiniteCounter = mc;
        }

    }
}
