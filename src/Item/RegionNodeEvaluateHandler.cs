/*
 * Declares a callback taking a region node and category ID, returning an integer.
 */
using Quavazo.Data;

namespace Quavazo.Item
{
    public delegate int RegionNodeEvaluateHandler(RegionTree.RegionNode node, int categoryID);
}
