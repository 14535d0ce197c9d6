/*
 * Keeps the region hierarchy in memory on top of Tree and writes inserts, activation changes and
 * type changes to the database through IDataProvider stored procedures. Reload rebuilds the whole
 * tree from one result set, linking rows to their parents by ID, and the four overrides are the
 * hooks Tree calls when it changes a node. RegionNode adds a zipcode and recasts the base queries
 * to RegionNode arrays.
 */
using System;
using System.Data;
using log4net;
using log4net.Config;
using Quavazo.User;
using Quavazo.MonitorServices;
using System.Diagnostics;
using System.Collections.Generic;

namespace Quavazo.Data
{
	public class RegionTree:Tree
	{
		#region Node Type
		/// <summary>
		/// The casts below work because Node builds its arrays with the node's own runtime type as
		/// the element type.
		/// </summary>
		public sealed class RegionNode : Node
		{
			public string Zipcode;
			public RegionNode(string name):base(name)
			{
			}
			internal RegionNode(string name,bool isActive,string zipcode,Quavazo.User.User user,DateTime creationTime,DateTime emptyTime,int nodeType,int flag):base(name,isActive,user,creationTime,emptyTime,nodeType,flag)
			{
				this.Zipcode=zipcode;
			}
			public new RegionNode this[string name]
			{
				get {return (RegionNode)getNode(name);}
			}
			public new RegionNode[] GetNodes()
			{
				return (RegionNode[])getNodes();
			}
			public new RegionNode[] GetNodes(bool includeInactive)
			{
				return (RegionNode[])getNodes(includeInactive);
			}
			public new RegionNode[] GetActiveNodes()
			{
				return (RegionNode[])getNodes(false);
			}
			public new RegionNode[] GetAllNodes()
			{
				return (RegionNode[])getAllNodes();
			}
			public new RegionNode[] GetAllNodes(bool includeInactive)
			{
				return (RegionNode[])getAllNodes(includeInactive);
			}
			public new RegionNode[] GetPath()
			{
				return (RegionNode[])getPath();
			}
			public new RegionNode[] GetPath(RegionNode newRoot)
			{
				return (RegionNode[])getPath(newRoot);
			}
			/// <summary>
			/// Keeps the zipcode on the copies made by searchNodesRoot; the copy shares id and
			/// parent with this node but has no children.
			/// </summary>
			public override object Clone()
			{
				return new RegionNode(this.Name,this.isActive,this.Zipcode,this.user,this.CreationTime,this.EmptyTime,this.nodeType,this.flag) { id=this.id,parent=this.parent};
			}
		}
		#endregion
		private IDataProvider dataProvider;
		private UserAdapter ua;
		
		public RegionNode[] GetLatestNodes(int n)
		{
			return (RegionNode[])latestNodes(n).ToArray(typeof(RegionNode));
		}

		public RegionTree(IDataProvider dataProvider,UserAdapter ua)
		{
			this.dataProvider=dataProvider;
			this.ua=ua;
		}
		/// <summary>
		/// Null, not an empty array, when nothing matches.
		/// </summary>
		public RegionNode[] SearchNodes(string name)
		{
			return searchNodes(name) as RegionNode[];
		}
		/// <summary>
		/// Returns a copied tree rooted at ID 1 that holds only the matches and their ancestors.
		/// </summary>
		public RegionNode SearchNodesRoot(string name,out int count)
		{
			return searchNodesRoot(name,out count) as RegionNode;
		}
		/// <summary>
		/// Rows must arrive in ascending Region_ID order, because the last row's ID sizes the
		/// arrays; an empty result throws.
		/// </summary>
		public void Reload()
		{
			lock(this)
			{
				Clear();
				DataTable dt=new DataTable();
				IDataParameters ps=dataProvider.PrepareCommandParamaters("P_Get_Regions");
				
				dataProvider.ExecuteCommand("P_Get_Regions",ps,dt);

				// Example: a last ID of 42 gives 43 slots indexed by ID, and IDs without a row
				// keep a null node.
				int[] fids=new int[(int)dt.Rows[dt.Rows.Count-1]["Region_ID"]+1];
				Node[] tmpAry=new Node[fids.Length];
				foreach(DataRow dr in dt.Rows)
				{
					Node tmpNode=new RegionNode((string)dr["Region_Name"],(bool)dr["Region_Status"],(string)dr["Region_Zipcode"],
						ua[(int)dr["Region_User_ID"]],
						(DateTime)dr["Region_Creation_DateTime"],(DateTime)dr["Region_Empty_DateTime"],
						(int)dr["Region_Type"],(int)dr["Region_Flag"]);
					tmpNode.id=(int)dr["Region_ID"];
					tmpAry[tmpNode.id]=tmpNode;
					fids[tmpNode.id]=(int)dr["Region_FID"];
				}
				addNode(tmpAry[1]);
				// ID 1 was added as the root. A node is dropped when its parent slot is null,
				// either because no row had that ID or because the parent was dropped earlier. It
				// is also dropped when addNode rejects a duplicate name. Dropping therefore
				// carries down to descendants with higher IDs.
				for(int i=2;i<fids.Length;i++)
				{
					if(tmpAry[fids[i]]==null)
						tmpAry[i]=null;
					else
					{
						// Set before addNode, which checks the name against the parent's child
						// table and then registers it there.
						tmpAry[i].parent=tmpAry[fids[i]];
						if(!addNode(tmpAry[i]))
							tmpAry[i]=null;
					}
				}
				// Pushes inactive state down the tree and ORs the inherited flag bits into the
				// children.
				tmpAry[1].CheckSubs();
			}

		}
		/// <summary>
		/// Returns the live ID-indexed array, which has null gaps; addput replaces it when it
		/// grows, so a held reference misses nodes added later.
		/// </summary>
		public Node[] GetRegionList()
		{
			return this.list;
		}
		public new RegionNode this[int id]
		{
			get {return (RegionNode)getNode(id);}
		}
		public virtual InsertNodeResult InsertNode(RegionNode node,RegionNode parent,int userID)
		{
			return this.insertNode(node,parent,userID);
		}
		#region DataBase
		/// <summary>
		/// node.parent must already be set, because its ID is sent as the FID. The generated ID and
		/// the creation time come back as output parameters, and setting EmptyTime equal to
		/// CreationTime makes IsEmpty false.
		/// </summary>
		protected override bool addNodeToDataProvider(Node node,int userID)
		{
			RegionNode rgnode=(RegionNode)node;
			IDataParameters ps=dataProvider.PrepareCommandParamaters("P_Add_Region");
			ps["@P_Region_Name"]=rgnode.name;
			ps["@P_Region_FID"]=rgnode.parent.id;
			ps["@P_Region_User_ID"]=userID;
			ps["@P_Region_Zipcode"]=rgnode.Zipcode;
			ps["@P_Region_Flag"]=rgnode.flag;
			// A thrown exception is only logged. Success is then read from the @P_Result output,
			// which stays false when the command fails.
			ps["@P_Result"]=false;
			try{dataProvider.ExecuteCommand("P_Add_Region",ps);}catch (Exception ex){Monitor.Trace(TraceLevel.Error,this,ex.StackTrace);};
			if(!(bool)ps["@P_Result"])
			{
				Monitor.Trace(TraceLevel.Warning,this,"Add region failed, name:{0},FID:{1}",rgnode.name,rgnode.parent.id);
				return false;
			}
			rgnode.user=ua[userID];
			rgnode.id=(int)ps["@P_Region_ID"];
			rgnode.CreationTime=(DateTime)ps["@P_Region_Creation_DateTime"];
			rgnode.EmptyTime=rgnode.CreationTime;
			Monitor.Trace(TraceLevel.Verbose,this,"Add region successed, name:{0},FID:{1}, ID:{2}",rgnode.name,rgnode.parent.id,rgnode.id);
			return true;
		}

		/// <summary>
		/// The acting user and the creation time returned by the procedure replace the node's
		/// values, and EmptyTime is reset to match.
		/// </summary>
		protected override bool activeNodeToDataProvider(Node node,int userID)
		{
			RegionNode rgnode=(RegionNode)node;
			IDataParameters ps=dataProvider.PrepareCommandParamaters("P_Active_Region");
			ps["@P_Region_ID"]=rgnode.id;
			ps["@P_Region_User_ID"]=userID;
			ps["@P_Region_Zipcode"]=rgnode.Zipcode;
			ps["@P_Result"]=false;
			try{dataProvider.ExecuteCommand("P_Active_Region",ps);}catch (Exception ex){Monitor.Trace(TraceLevel.Error,this,ex.StackTrace);};
			if(!(bool)ps["@P_Result"])
			{
				Monitor.Trace(TraceLevel.Warning,this,"Active region failed, name:{0},ID:{1}",rgnode.name,rgnode.id);
				return false;
			}
			rgnode.user=ua[userID];
			rgnode.CreationTime=(DateTime)ps["@P_Region_Creation_DateTime"];
			rgnode.EmptyTime=rgnode.CreationTime;
			Monitor.Trace(TraceLevel.Verbose,this,"Active region successed, name:{0},ID:{1}",rgnode.name,rgnode.id);
			return true;
		}
		
		protected override bool inactiveNodeToDataProvider(Node node)
		{
			RegionNode rgnode=(RegionNode)node;
			IDataParameters ps=dataProvider.PrepareCommandParamaters("P_InActive_Region");
			ps["@P_Region_ID"]=rgnode.id;
			ps["@P_Result"]=false;
			try{dataProvider.ExecuteCommand("P_InActive_Region",ps);}catch (Exception ex){Monitor.Trace(TraceLevel.Error,this,ex.StackTrace);};
			if(!(bool)ps["@P_Result"])
			{
				Monitor.Trace(TraceLevel.Warning,this,"InActive region failed, name:{0},ID:{1}",rgnode.name,rgnode.id);
				return false;
			}
			Monitor.Trace(TraceLevel.Verbose,this,"InActive region successed, name:{0},ID:{1}",rgnode.name,rgnode.id);
			return true;
		}
		/// <summary>
		/// Tree.SetNodeType changes nodeType before calling this, so the new type stays in memory
		/// when this returns false.
		/// </summary>
		protected override bool updateNodeTypeToDataProvider(Node node)
		{
			RegionNode rgnode=(RegionNode)node;
			IDataParameters ps=dataProvider.PrepareCommandParamaters("P_Update_Region_Type");
			ps["@P_Region_ID"]=rgnode.id;
			ps["@P_Region_Type"]=rgnode.nodeType;
			ps["@P_Region_Empty_DateTime"]=rgnode.EmptyTime;
			ps["@P_Result"]=false;
			try{dataProvider.ExecuteCommand("P_Update_Region_Type",ps);}catch (Exception ex){Monitor.Trace(TraceLevel.Error,this,ex.StackTrace);};
			if(!(bool)ps["@P_Result"])
			{
				Monitor.Trace(TraceLevel.Warning,this,"Update category type failed, name:{0},ID:{1}",rgnode.name,rgnode.id);
				return false;
			}
			Monitor.Trace(TraceLevel.Verbose,this,"Update Category Type successed, name:{0},ID:{1}",rgnode.name,rgnode.id);
			return true;
		}

		/// <summary>
		/// Maps each Region_ID returned for uid and num to the loaded node, so an ID that is not in
		/// memory gives a null entry.
		/// </summary>
		public RegionNode[] getRegionListOfUser(int uid,int num)
		{
			List<RegionNode> list=new List<RegionNode>();
			lock(this)
			{
				DataTable dt=new DataTable();
				IDataParameters ps=dataProvider.PrepareCommandParamaters("P_Get_User_Regions");
				ps["@P_User_ID"]=uid;
				ps["@P_Region_Num"]=num;
				dataProvider.ExecuteCommand("P_Get_User_Regions",ps,dt);
				foreach(DataRow dr in dt.Rows)
				{
					list.Add(this[(int)dr["Region_ID"]]);
				}
			}
			return list.ToArray();
		}
		#endregion
	}
}
