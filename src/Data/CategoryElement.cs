/*
 * Flat, field-only copy of a CategoryTree.CategoryNode, built for one node or for a whole array
 * through GetMany.
 */
using System;
using Quavazo.Data;
using Quavazo;

namespace Quavazo.Data
{
    public class CategoryElement
    {
        public DateTime CreationTime;

        public DateTime EmptyTime;

        public int Flag;

        public int ID;

        public bool IsActive;

        public string Name;

        public int NodeType;

        public int UserID;

        public static string Dfa = "abc";

        /// <summary>
        /// Leaves every field at its default for callers that fill them directly.
        /// </summary>
        public CategoryElement()
        {
        }

        /// <summary>
        /// Copies each node value; node.user must not be null, since its User_ID is read.
        /// </summary>
        public CategoryElement(CategoryTree.CategoryNode node)
        {
            this.CreationTime = node.CreationTime;
            this.EmptyTime = node.EmptyTime;
            this.Flag = node.flag;
            this.ID = node.id;
            this.IsActive = node.isActive;
            this.Name = node.name;
            this.NodeType = node.nodeType;
            this.UserID = node.user.User_ID;
        }

        /// <summary>
        /// Builds one element per node in the same order; an empty array gives an empty result.
        /// </summary>
        public static CategoryElement[] GetMany(CategoryTree.CategoryNode[] array)
        {
            CategoryElement[] output = new CategoryElement[array.Length];
            for (int i = 0; i < array.Length; i ++ )
            {
                output[i] = new CategoryElement(array[i]);
            }
            return output;
        }
    }
}
