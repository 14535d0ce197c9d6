/*
 * Holds an in-memory tree of named nodes in three views kept in step: child tables keyed by exact
 * name, an array indexed by node ID, and per-character lists for substring search. insertNode,
 * ActiveNode, InactiveNode and SetNodeType change memory and call the abstract database hooks a
 * subclass supplies. addNode and addput change memory only, for bulk loading. The array and the
 * character lists are changed while lock(this) on the tree is held. Node carries flags, active
 * state and traversal helpers that return arrays typed to its runtime class.
 */
using System;
using log4net.Config;
using log4net;
using System.Collections;
using System.Diagnostics;
using Quavazo.MonitorServices;

namespace Quavazo.Data
{
	public abstract class Tree
	{
		#region Field
		private int count;
		/// <summary>
		/// One list per UTF-16 code unit, holding each node whose lowercase name contains that
		/// character.
		/// </summary>
		private ArrayList[] charLists=new ArrayList[ushort.MaxValue+1];
		/// <summary>
		/// The slot index equals the node ID; addput doubles the array as needed, and it never
		/// shrinks.
		/// </summary>
		public Node[] list= new Node[16];
		#endregion
		#region Property/Index
		public void Clear()
		{
			lock(this)
			{
				Array.Clear(this.list,0,this.list.Length);
				Array.Clear(this.charLists,0,this.charLists.Length);
				this.count=0;
			}
		}
		public int Count
		{
			get
			{
				lock(this)
				{
					return this.count;
				}
			}
		}
		#endregion
		#region Protected Method
		/// <summary>
		/// Any match must contain the query's first character, so only that character's list is
		/// scanned. Example: "ab" scans the 'a' list and matches "cab". The result array takes the
		/// runtime type of the first match.
		/// </summary>
		protected Array searchNodes(string name)
		{
			if(name==null  ||  name.Length==0)
				return null;
			name=name.ToLower();
			ArrayList nodelist=new ArrayList();
			// Clear and addput change the lists under this lock.
			lock(this)
			{
				if(this.charLists[name[0]]==null)
					return null;
				foreach(Node node in this.charLists[name[0]])
				{
					if(node.isActive  &&  node.namelower.IndexOf(name)>=0)
					{
						nodelist.Add(node);
					}
				}
			}
			if(nodelist.Count==0)
				return null;
			return nodelist.ToArray(nodelist[0].GetType());
		}
		/// <summary>
		/// count gets the number of matches, or 0 when null is returned.
		/// </summary>
		protected Node searchNodesRoot(string name,out int count)
		{
			count=0;
			if(name==null  ||  name.Length==0)
				return null;
			name=name.ToLower();
			ArrayList nodelist=new ArrayList();
			
			lock(this)
			{
				if(this.charLists[name[0]]==null)
					return null;
				foreach(Node node in this.charLists[name[0]])
				{
					if(node.isActive  &&  node.namelower.IndexOf(name)>=0)
					{
						nodelist.Add(node);
					}
				}
			}
			if(nodelist.Count==0)
				return null;
			count=nodelist.Count;
			Hashtable nodes=new Hashtable(nodelist.Count);
			foreach(Node node in nodelist)
			{
				Node curNode=node;
				// Clones each ancestor once; finding an ancestor already in the table means the
				// rest of its chain is there too.
				while(curNode!=null)
				{
					if(nodes.ContainsKey(curNode.id))
						break;
					nodes.Add(curNode.id,curNode.Clone());
					curNode=curNode.parent;
				}
			}
			// The clones still point at the original parents and have empty child tables; this
			// relinks them to each other and leaves the originals untouched.
			foreach(Node tmpNode in nodes.Values)
			{
				if(tmpNode.parent!=null)
				{
					Node parent=(Node)nodes[tmpNode.parent.id];
					tmpNode.parent=parent;
					if(parent.nodes.ContainsKey(tmpNode.name))
						Monitor.Trace(TraceLevel.Warning,this,"When Searching, Same node {0} : {1}",tmpNode.id,tmpNode.name);
					else
						parent.nodes.Add(tmpNode.name,tmpNode);
				} 
			}
			// Null if ID 1 was not among the ancestors reached.
			return (Node)nodes[1];
			

		}
		protected Node getNode(int id)
		{
			lock(this)
			{
				if(id>=0  &&  id<this.list.Length)
					return this.list[id];
			}
			return null;

		}
		/// <summary>
		/// Returns the capacity, not the node count.
		/// </summary>
		public int ListLength()
		{
			return list.Length;
		}
		/// <summary>
		/// Scans down from the highest ID to 1 and skips slot 0. Example: active IDs 2, 3 and 5
		/// with n=2 give [5, 3]. A negative n throws, because it is passed as the ArrayList
		/// capacity.
		/// </summary>
		protected ArrayList latestNodes(int n)
		{
			ArrayList nodelist=new ArrayList(n);
			lock(this)
			{
				for(int i=this.list.Length-1;i>0  &&  n>0;i--)
				{
					if(this.list[i]!=null  &&  this.list[i].isActive)
					{
						nodelist.Add(this.list[i]);
						--n;
					}
				}
			}
			return nodelist;
		}

		/// <summary>
		/// Callers hold lock(this). Nothing checks whether the slot is already occupied, so each ID
		/// is added once; reactivation in insertNode replaces entries instead of calling this.
		/// </summary>
		private void addput(Node node)
		{
			if(node.id>=this.list.Length)
			{
				// Example: a length of 16 and an ID of 40 grow the array to 32, then to 64.
				int newSize=this.list.Length;
				do
				{
					newSize<<=1;
				}while(newSize<=node.id);
				Node[] newlist=new Node[newSize];
				Array.Copy(this.list,0,newlist,0,this.list.Length);
				this.list=newlist;
			}
			Hashtable chars=new Hashtable();
			char[] cs=node.namelower.ToCharArray();
			ArrayList charList;
			// chars works as a set, so "anna" joins the 'a' list and the 'n' list once each.
			foreach(char ch in cs)
			{
				if(chars.ContainsKey(ch))
					continue;
				chars[ch]=null;
				if(this.charLists[ch]==null)
				{
					charList=new ArrayList();
					this.charLists[ch]=charList;
				}
				else
				{
					charList=this.charLists[ch];
				}
				charList.Add(node);
			}
			this.list[node.id]=node;
			++this.count;
		}
		
		#endregion
		#region DataBase ...
		/// <summary>
		/// insertNode gives Error for a second root, a name clash on the path or an exception, and
		/// Failed when a database hook returns false.
		/// </summary>
		public enum InsertNodeResult
		{
			Failed=0,
			Error,
			ExistNode,
			Added,
			Updated,
			NoPower
		}
		/// <summary>
		/// The type stays changed in memory when persisting fails.
		/// </summary>
		public bool SetNodeType(Node node,int nodeType)
		{
			node.nodeType=nodeType;
			return updateNodeTypeToDataProvider(node);
		}
		public void UpdateNodeType(Node node)
		{
			updateNodeTypeToDataProvider(node);
		}
		protected abstract bool updateNodeTypeToDataProvider(Node node);
		/// <summary>
		/// Handles only type-0 nodes. Activates the node and each inactive ancestor up to the first
		/// active one. Memory changes even if a database call fails, and the result is true only if
		/// all calls succeed. Example: with C under inactive B under active A, C and B are
		/// persisted.
		/// </summary>
		public bool ActiveNode(Node node,int userID)
		{
			bool result=false;
			lock(this)
			{
				if(node.nodeType!=0)
				{
					Monitor.Trace(TraceLevel.Warning,this,"Active the active node, {0} {1}",node.id,node.name);
					return result;
				}
				result=true;
				do
				{
					node.isActive=true;
					result&=activeNodeToDataProvider(node,userID);
					node=node.parent;
				}while(node!=null  &&  !node.isActive);
			}
			return result;
		}
		/// <summary>
		/// Handles only type-0 nodes. Active children go first, recursively, which works because
		/// lock(this) is re-entrant; a child of another type stays active and makes the result
		/// false.
		/// </summary>
		public bool InactiveNode(Node node)
		{
			bool result=false;
			lock(this)
			{
				if(node.nodeType!=0)
					return result;
				result=true;
				foreach(Node item in node.nodes.Values)
				{
					if(item.isActive)
						result&=InactiveNode(item);
				}
				node.isActive=false;
				// The single & makes the database call run even after a child failed.
				return result&inactiveNodeToDataProvider(node);
			}
		}
		protected abstract bool addNodeToDataProvider(Node node,int userID);
		protected abstract bool activeNodeToDataProvider(Node node,int userID);
		protected abstract bool inactiveNodeToDataProvider(Node node);

		/// <summary>
		/// Changes memory only; Reload calls it under lock(this).
		/// </summary>
		protected bool addNode(Node node)
		{
			if(node.parent!=null)
			{
				if(node.parent.nodes.ContainsKey(node.name))
				{
					Monitor.Trace(TraceLevel.Warning,this.GetType().ToString(),"Same nodes[{0}:{1}] under [{2}:{3}]",node.id,node.name,node.parent.id,node.parent.name);
					return false;
				}
				node.parent.nodes[node.name]=node;
			}
			addput(node);
			return true;
		}
		protected InsertNodeResult insertNode(Node node,Node parent,int userID)
		{

			// A node without a parent is accepted only as the first node of an empty tree.
			if(parent==null)
			{
				lock(this)
				{
					if(this.count==0)
					{
						if(addNodeToDataProvider(node,userID))
						{
							addput(node);
							return InsertNodeResult.Added;
						}
						else
							return InsertNodeResult.Failed;
					}
				}
				return InsertNodeResult.Error;
			}
			// Keeps the node's upper bits and takes the low 16 bits from the parent. Example:
			// 0x10005 under a parent of 0x30 gives 0x10030.
			node.flag=(node.flag&~Node.MaskInheritance)|(parent.flag&Node.MaskInheritance);	// Inheritance Flag
			node.parent=parent;
			Node srcNode;
			try
			{
				// Rejects a name equal, ignoring case, to the parent's or any ancestor's; the
				// sibling check below matches by exact name.
				foreach(Node item in parent.getPath())
				{
					if(item.namelower==node.namelower)
					{
						Monitor.Trace(TraceLevel.Warning,this.GetType().ToString(),"same name node insert happen [{0}:{1}]",node.namelower,item.namelower);
						return InsertNodeResult.Error;
					}
				}
				lock(this)
				{
					lock(parent)
					{
						srcNode=(Node)parent.nodes[node.name];
						if(srcNode!=null)
						{
							if(srcNode.nodeType==1)
								return InsertNodeResult.NoPower;
							if(srcNode.isActive)
								return InsertNodeResult.ExistNode;
							// Reactivation reuses the stored id. The new object takes over the old
							// node's children, its list slot and its places in the search lists.
							node.id=srcNode.id;
							// On failure only node.id has changed, and the old node stays in
							// place.
							if(activeNodeToDataProvider(node,userID))
							{
								node.isActive=true;
								node.nodes.Clear();
								foreach(DictionaryEntry item in srcNode.nodes)
								{
									node.nodes.Add(item.Key,item.Value);
									((Node)item.Value).parent=node;
								}
								srcNode.nodes.Clear();
								parent.nodes[node.name]=node;
								this.list[node.id]=node;
								foreach(char ch in node.namelower)
								{
									// Both nodes have the same lowercase name, so the same lists
									// are touched; a repeated character finds no old entry the
									// second time.
									int i=this.charLists[ch].IndexOf(srcNode);
									if(i>=0)
										this.charLists[ch][i]=node;
								}
								return InsertNodeResult.Updated;
							}
							else
								return InsertNodeResult.Failed;
							
						}
						else
						{
							if(addNodeToDataProvider(node,userID))
							{
								addput(node);
								parent.nodes.Add(node.name,node);
								return InsertNodeResult.Added;
							}
							return InsertNodeResult.Failed;
						}
					}
				}
			}
			catch(Exception err)
			{
				Monitor.Trace(TraceLevel.Warning,this,"Insert node {0}:{1} error, {2}",node.id,node.name,err.ToString());
			}
			return InsertNodeResult.Error;

		}

		#endregion
		public class Node : IComparable,ICloneable
		{
			/// <summary>
			/// The low 16 bits pass from parent to child; the publish-forbidden bit lies above them
			/// and spreads only through SetPublishForbidden.
			/// </summary>
			public const int MaskInheritance=0xffff;
			public const int MaskPublishForbidden=0x10000;
			internal int flag;
			public Quavazo.User.User user;
			public DateTime CreationTime;
			public DateTime EmptyTime;
			internal int nodeType;
			internal string namelower;
			internal string name;
			internal int id;
			internal Node parent;
			internal bool isActive;
			internal readonly Hashtable nodes=Hashtable.Synchronized(new Hashtable());
			public Node(string name,bool isActive, Quavazo.User.User user,DateTime creationTime,DateTime emptyTime, int nodeType,int flag)
			{
				this.name= name;
				this.namelower=name.ToLower();
				this.user = user;
				this.CreationTime = creationTime;
				this.EmptyTime = emptyTime;
				this.isActive = isActive;
				this.nodeType = nodeType;
				this.flag=flag;
			}
			/// <summary>
			/// EmptyTime equals CreationTime, so IsEmpty starts out false.
			/// </summary>
			public Node(string name)
			{
				this.name=name;
				this.namelower=name.ToLower();
				this.isActive=true;
				this.CreationTime=DateTime.Now;
				this.EmptyTime=CreationTime;
			}
			/// <summary>
			/// Removes only the child entry, not the ID slot or the search entries.
			/// </summary>
			public bool RemoveSub(string name)
			{
				if(!nodes.ContainsKey(name))
					return false;
				nodes.Remove(name);
				return true;
			}
			/// <summary>
			/// ORs the parent's low bits in, so bits the child already has stay set; for example, a
			/// child of 0x01 under 0x10 becomes 0x11. InheritFrom, by contrast, replaces the low
			/// bits.
			/// </summary>
			public void CheckSubs()
			{
				if(!this.isActive)
				{
					foreach(Node item in this.nodes.Values)
					{
						item.isActive=false;
					}
				}
				foreach(Node item in this.nodes.Values)
				{
					item.flag=item.flag|(this.flag&MaskInheritance);
					item.CheckSubs();
				}
			}
			public bool IsEmpty
			{
				get {return EmptyTime!=CreationTime;}
			}
			public int Flag
			{
				get {return this.flag;}
			}
			public void InheritFrom(Node parent)
			{
				if(parent!=null)
				flag=(flag&~MaskInheritance)|(parent.flag&MaskInheritance);
			}
			
			private void SetFlag(int flag,bool value)
			{
				if(value)
					this.flag|=flag;
				else
					this.flag&=~flag;
			}
			protected void SetFlag(int flag,bool value,bool recursive)
			{
				SetFlag(flag,value);
				if(recursive)
					foreach(Node item in this.getNodes())
						item.SetFlag(flag,value,true);
				
			}
			public bool IsPublishForbidden
			{
				get {return (flag&MaskPublishForbidden)!=0;}
			}
			public void SetPublishForbidden(bool value,bool recursive)
			{
				SetFlag(MaskPublishForbidden,value,recursive);
			}
				
			public int NodeType
			{
				get {return this.nodeType;}
			}
			public string NameLower
			{
				get {return this.namelower;}
			}
			public string Name
			{
				get {return this.name;}
				set {this.name=value;}
			}
			public int ID
			{
				get {return this.id;}
				set {this.id=value;}
			}
			public Node Parent
			{
				get {return this.parent;}
				set {this.parent=value;}
			}
			public bool IsActive
			{
				get {return isActive;}
			}
			protected Node getNode(string name)
			{
				return (Node)this.nodes[name];
			}
			/// <summary>
			/// The element type is this node's runtime type, so subclasses can cast the result; the
			/// values are copied under the table's SyncRoot.
			/// </summary>
			protected Array getNodes()
			{
				Array destAry=Array.CreateInstance(this.GetType(),this.nodes.Count);
				lock(this.nodes.SyncRoot)
					this.nodes.Values.CopyTo(destAry,0);
				return destAry;
			}
			protected Array getNodes(bool includeInactive)
			{
				ArrayList nodelist=new ArrayList();
				foreach(Node item in this.getNodes())
				{
					if(item.isActive || includeInactive)
					{
						nodelist.Add(item);
					}
				}
				return nodelist.ToArray(GetType());
			}
			/// <summary>
			/// An iterative depth-first walk over all descendants, excluding this node, returned in
			/// stack order.
			/// </summary>
			protected Array getAllNodes()
			{
				ArrayList nodelist=new ArrayList();
				Stack stack=new Stack();
				foreach(Node child in getNodes())
				{
					stack.Push(child);
				}
				while(stack.Count>0)
				{
					Node item=(Node)stack.Pop();
					nodelist.Add(item);
					foreach(Node child in item.getNodes())
					{
						stack.Push(child);
					}
				}
				return nodelist.ToArray(GetType());
			}
			/// <summary>
			/// When includeInactive is false, an inactive child is skipped together with its whole
			/// subtree.
			/// </summary>
			protected Array getAllNodes(bool includeInactive)
			{
				ArrayList nodelist=new ArrayList();
				Stack stack=new Stack();
				foreach(Node child in getNodes())
				{
					if(child.isActive  ||  includeInactive)
					{
						stack.Push(child);
					}
				}
				while(stack.Count>0)
				{
					Node item=(Node)stack.Pop();
					nodelist.Add(item);
					foreach(Node child in item.getNodes())
					{
						if(child.isActive  ||  includeInactive)
						{
							stack.Push(child);
						}
					}
				}
				return nodelist.ToArray(GetType());
			}
			public Array getPath()
			{
				ArrayList nodelist=new ArrayList();
				Node item=this;
				while(item!=null)
				{
					nodelist.Add(item);
					item=item.Parent;
				}
				nodelist.Reverse();
				return nodelist.ToArray(GetType());
			}
			/// <summary>
			/// Returns the path root first; if newRoot is not an ancestor, the path runs all the
			/// way to the root.
			/// </summary>
			protected Array getPath(Node newRoot)
			{
				ArrayList nodelist=new ArrayList();
				Node item=this;
				while(item!=null)
				{
					nodelist.Add(item);
					if(item==newRoot)
						break;
					item=item.Parent;
				}
				nodelist.Reverse();
				return nodelist.ToArray(GetType());
			}
			
			#region IComparable 成员

			public int CompareTo(object obj)
			{
				return this.id-((Node)obj).id;
			}

			#endregion
			#region ICloneable 成员

			/// <summary>
			/// A shallow copy with the same user and parent and an empty child table.
			/// </summary>
			public virtual object Clone()
			{
				Node newNode=new Node(this.name,this.isActive,this.user,this.CreationTime,this.EmptyTime,this.nodeType,this.flag);
				newNode.id=this.id;
				newNode.parent=this.parent;
				return newNode;
			}
			#endregion
		}

	}
}
