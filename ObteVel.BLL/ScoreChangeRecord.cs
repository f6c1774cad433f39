/*
 * Business layer for score change records. It forwards id lookups, existence checks and inserts to
 * the data layer. It adds a cached lookup by id whose lifetime, in minutes, comes from a config
 * integer. It also turns DataTable rows into models through the data layer's DataRowToModel.
 */
using System;

using System.Collections.Generic;
using System.Data;
using ObteVel.Common;
using ObteVel.Model;

namespace ObteVel.BLL
{
	/// <summary>
	/// ScoreChangeRecordBLL
	/// </summary>
	public class ScoreChangeRecord
	{
		private readonly DAL.ScoreChangeRecord dal=new DAL.ScoreChangeRecord();
		
		/// <summary>
		/// 得到最大ID
		/// </summary>
		public int GetMaxId()
		{
			return dal.GetMaxId();
		}

		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(int ID)
		{
			return dal.Exists(ID);
		}
		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int Add(ObteVel.Model.ScoreChangeRecord model)
		{
			return dal.Add(model);
		}
		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public ObteVel.Model.ScoreChangeRecord GetModel(int ID)
		{
			
			return dal.GetModel(ID);
		}

		/// <summary>
		/// 得到一个对象实体 (走缓存)
		/// </summary>
		public ObteVel.Model.ScoreChangeRecord GetModelByCache(int ID)
		{
			
			// The key is a StringResources prefix followed by the id, so each id is cached
			// separately.
			string CacheKey = StringResources.OZJBWsd7v(568) + ID;
			object objModel = DataCache.GetCache(CacheKey);
			if (objModel == null)
			{
				try
				{
					objModel = dal.GetModel(ID);
					// The config read runs after the model is fetched. If it throws, the catch
					// returns the fetched model without caching it.
					int CacheTime = ObteVel.Common.ConfigHelper.GetConfigInt(StringResources.OZJBWsd7v(468));
					if (objModel != null)
					{
						// Minutes from config: a value of 30 keeps the entry 30 minutes, with no
						// sliding renewal.
						DataCache.SetCache(CacheKey, objModel, DateTime.Now.AddMinutes(CacheTime), TimeSpan.Zero);
					}
				}
				catch{}
			}
			return (ObteVel.Model.ScoreChangeRecord)objModel;
		}

		/// <summary>
		/// 将datatable转成list
		/// </summary>
		/// <param name="dt"></param>
		/// <returns></returns>
		public List<ObteVel.Model.ScoreChangeRecord> DataTableToList(DataTable dt)
		{
			List<ObteVel.Model.ScoreChangeRecord> modelList = new List<ObteVel.Model.ScoreChangeRecord>();
			// An empty table yields an empty list, never null.
			int rowsCount = dt.Rows.Count; 
			if (rowsCount > 0)
			{
				ObteVel.Model.ScoreChangeRecord model;
				for (int n = 0; n < rowsCount; n++)
				{
					model = dal.DataRowToModel(dt.Rows[n]);
					// Rows that map to null are skipped, so the list can be shorter than the
					// table.
					if (model != null)
					{
						modelList.Add(model);
					}
				}
			} 
			return modelList;
		}
	}
}
