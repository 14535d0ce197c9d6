/*
 * Runs a background thread that removes items whose dispose time has passed on every pass and then
 * sleeps for sleepMS milliseconds. When a pass sees the hour change to checkEmptiesHour, it also
 * handles empty category and region nodes: it stamps each with the time it was found empty and
 * deactivates those that have stayed empty longer than the timeout days. In that same run it
 * writes a dated tab-separated dump of item hit counts and updates each item's hit record. Start
 * launches the thread and may be called once. NotifyStop ends the loop after the current pass,
 * while Stop aborts the thread at once.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Quavazo.MonitorServices;
using Quavazo.Item;
using Monitor = Quavazo.MonitorServices.Monitor;

namespace Quavazo.Item
{
	/// <summary>
	/// 到期记录与空目录的定时清理
	/// </summary>
	public class ItemDisposingDeamon
	{
		private bool working;
		private int sleepMS;				//扫描时间
		/// <summary>
		/// Holds the hour seen on the previous pass and starts at the construction hour, so cleanup
		/// runs only on a change of hour. A daemon built at 4:30 with checkEmptiesHour 4 does not
		/// clean until the hour next turns to 4.
		/// </summary>
		private int hour = DateTime.Now.Hour;
		private int getItemCount;
		/// <summary>
		/// The default of 4 is always replaced by the constructor argument.
		/// </summary>
		private int checkEmptiesHour = 4;	//每天清扫时间
		private Thread thread;				//扫描线程
		/// <summary>
		/// Sets how many days a category node may stay empty before it is deactivated, and
		/// RegionTimeOutDays does the same for region nodes. Both use a strict greater-than on
		/// fractional days.
		/// </summary>
		public int CategoryTimeOutDays = 30;
		public int RegionTimeOutDays = 30;

		/// <summary>
		/// 构造延迟器
		/// </summary>
		/// <param name="sleepMS">SleepMS.</param>
		public ItemDisposingDeamon(
			int checkEmptiesHour, int sleepMS, int getItemCount )
		{
			this.checkEmptiesHour = checkEmptiesHour;
			this.sleepMS = sleepMS;
			this.getItemCount = getItemCount;
			//初始化一个线程，可启动
			thread=new Thread(new ThreadStart(this.run));
		}

		/// <summary>
		/// 休眠时间
		/// </summary>
		public int SleepMS
		{
			get { return sleepMS; }
			// Zero or negative values are refused and only logged, so the previous interval is
			// kept.
			set{ if (value>0) sleepMS=value; else Monitor.Trace(System.Diagnostics.TraceLevel.Warning,this,"error sleepMS value {0}",value);}
		}

		/// <summary>
		/// 开始延迟器
		/// </summary>
		public void Start()
		{
			working = true;
			// The thread is created once in the constructor, so a second Start call throws
			// ThreadStateException.
			thread.Start();
		}

		private void run()
		{
			while (working)
			{
				int newHour = DateTime.Now.Hour;
				if (hour != newHour)
				{
					hour = newHour;
					if (newHour == checkEmptiesHour)
						CheckEmpties();
				}
				// Expiry is checked on every pass, after any cleanup, using the item count given
				// at construction.
				CheckDispose(getItemCount);
				Thread.Sleep(sleepMS);
			}
		}

		/// <summary>
		/// 结束延迟器
		/// </summary>
		public void NotifyStop()
		{
			// The loop sees the flag only at its next test, so the thread may still finish the
			// current pass and its sleep.
			working = false;
		}

		/// <summary>
		/// 结束延迟器
		/// </summary>
		public void Stop()
		{
			thread.Abort();
		}

		/// <summary>
		/// 发现到期的记录
		/// </summary>
		public void CheckDispose(int getItemCount)
		{
			// Locking on the daemon itself means two CheckDispose calls on this object never
			// overlap.
			lock (this)
			{
				foreach (Item item in Quavazo.Core.ItemAdapter.GetItems(1, 1, 0, getItemCount))
				{
					// Stops at the first fetched item that is not yet due, so items after it in
					// the returned order wait for a later pass.
					if (item.Item_Dispose_DateTime > DateTime.Now) break;
					Monitor.Trace(TraceLevel.Info, this, "Disposing Item. {0}:{1}", item.Item_ID, item.Item_Name);
					Core.ItemAdapter.Remove(item);
				}
			}
		}

		/// <summary>
		/// 清理空目录
		/// </summary>
		public void CheckEmpties()
		{
			foreach (Quavazo.Data.CategoryTree.CategoryNode node in
				Quavazo.Core.CategoryTree[1].GetAllNodes(false))
			{
				if (node.nodeType == 0 && Core.ItemAdapter.GetItemsCount(node.id, 1)==0)
				{
					if ( node.EmptyTime == node.CreationTime ) //设置空目录时间标签
					{
						node.EmptyTime = DateTime.Now;
						Core.CategoryTree.UpdateNodeType(node);
					}
					// Empty days count from the stamp, so a node that was just stamped shows about
					// zero. It is deactivated only once the span exceeds CategoryTimeOutDays; for
					// example, 30.5 days exceeds the default of 30.
					TimeSpan ts = DateTime.Now - node.EmptyTime;
					Monitor.Trace(TraceLevel.Info, this, "Time = {0} id={1}", ts.TotalSeconds, node.id);
					if (ts.TotalDays > CategoryTimeOutDays)
					{
						if (Core.CategoryTree.InactiveNode(node))
							Monitor.Trace(TraceLevel.Info, this, 
								"Category node inactived : {0}", node.id);
						else
							Monitor.Trace(TraceLevel.Info, this, 
								"Category node inactive failed : {0}", node.id);
					}
				}
			}
			foreach (Quavazo.Data.RegionTree.RegionNode node in
				Quavazo.Core.RegionTree[1].GetAllNodes(false))
			{
				// Region nodes get the same treatment, with the region node id in the second
				// argument position and 1 in the first.
				if (node.nodeType == 0 && Core.ItemAdapter.GetItemsCount(1, node.id)==0)
				{
					if ( node.EmptyTime == node.CreationTime ) //设置空目录时间标签
					{
						node.EmptyTime = DateTime.Now;
						Core.RegionTree.UpdateNodeType(node);
					}
					TimeSpan ts = DateTime.Now - node.EmptyTime;
					if (ts.TotalDays > RegionTimeOutDays)
					{
						if (Core.RegionTree.InactiveNode(node))
							Monitor.Trace(TraceLevel.Info, this, 
								"Region node inactived : {0}", node.id);
						else
							Monitor.Trace(TraceLevel.Info, this, 
								"Region node inactive failed : {0}", node.id);
					}
				}
			}

			DateTime dt = DateTime.Now.Date;
			// The dump name ends in the current date as a four-digit year followed by a two-digit
			// month and day. Opening the file with append false overwrites an earlier dump from
			// the same day.
			String filename = String.Format(@"D:\minetro\data\item_hit_{0:d4}{1:d2}{2:d2}", dt.Year, dt.Month, dt.Day );
			System.IO.StreamWriter sw = null;
			try
			{
				sw = new System.IO.StreamWriter(filename, false);
				// Holding the lock on the item adapter keeps any other code that locks the same
				// object waiting until every item has been written and updated.
				lock ( Core.ItemAdapter )
				{
					Monitor.Trace(TraceLevel.Info, this, "Update Hit start...{0}", filename);
					foreach (Item item in Core.ItemAdapter.GetAllItems())
					{
						try
						{
							// Items whose user is a robot are neither written nor hit-updated.
							if (!item.Item_User.IsRobot)
							{
								// The last column is the number of days left until disposal,
								// truncated toward zero by the int cast and negative for items
								// already past their dispose time.
								TimeSpan ts = item.Item_Dispose_DateTime - DateTime.Now;
								sw.WriteLine("{0}\t{1}\t{2}\t{3}-{4}\t{5}\t{6}\t{7}\t{8}",
									item.Item_User.User_Email, item.Item_User.User_Name, item.Item_Name,
									item.Item_ID, item.RND,
									item.item_Day_Hit_Number, item.Item_Hit_Number,
									item.Item_Creation_DateTime, (int)ts.TotalDays );
								// Each line is written before UpdateItemHit runs, so the file
								// records the item's values as they stood before that call.
								Core.ItemAdapter.UpdateItemHit(item);
							}
						}
						catch (Exception e)
						{
							// A failure on one item is logged and the loop moves on to the next
							// item.
							Monitor.Trace(TraceLevel.Warning, this, "Update Hit fail on item {0} when {1}", item.Item_ID, e.Message);
						}
					}
					Monitor.Trace(TraceLevel.Info, this, "Update Hit end...{0}", filename);
				}
			}
			catch ( Exception e )
			{
				// A failure to open the file or to enumerate the items ends the dump and is logged
				// at Info level, and the writer is still closed in the finally block.
				Monitor.Trace(TraceLevel.Info, this, "Update Hit fail on {0} when {1}", filename, e.Message);
			}
			finally
			{
				if (sw != null) sw.Close();
			}
		}
	}
}
