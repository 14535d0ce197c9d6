/*
 * Declares a callback that receives one Item and returns nothing.
 */
namespace Quavazo.Item
{
    public delegate void ItemEventHandler(Item item);
}
