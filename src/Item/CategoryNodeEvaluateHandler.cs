/*
 * Declares a callback taking a category node and region ID, returning an integer.
 */
using Quavazo.Data;

namespace Quavazo.Item
{
    public delegate int CategoryNodeEvaluateHandler(CategoryTree.CategoryNode node, int regionID);
}
