/*
 * Business-layer wrapper over the data-access OperateRecord class: every method forwards to the
 * single dal instance. The exceptions are GetModelByCache, which adds a per-record cache, and
 * DataTableToList, which turns table rows into model objects.
 */
using System;
using System.Data;
using System.Collections.Generic;
using ObteVel.Common;
using ObteVel.Model;
namespace ObteVel.BLL
{
	/// <summary>
	/// OperateRecord
	/// </summary>
	public class OperateRecord
	{
		private readonly ObteVel.DAL.OperateRecord dal=new ObteVel.DAL.OperateRecord();
		public OperateRecord()
		{}
        #region  BasicMethod

     

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(ObteVel.Model.OperateRecord model)
        {
            return dal.Add(model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(ObteVel.Model.OperateRecord model)
		{
			return dal.Update(model);
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public bool Delete(int operateRId)
		{
			return dal.Delete(operateRId);
		}
		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public ObteVel.Model.OperateRecord GetModel(int operateRId)
		{
			return dal.GetModel(operateRId);
		}

		/// <summary>
		/// 得到一个对象实体，从缓存中
		/// </summary>
		public ObteVel.Model.OperateRecord GetModelByCache(int operateRId)
		{
			
			// Key is the id appended to a fixed prefix, so id 42 maps to "OperateRecordModel-42";
			// each record gets its own cache entry.
			string CacheKey = "OperateRecordModel-" + operateRId;
			object objModel = ObteVel.Common.DataCache.GetCache(CacheKey);
			if (objModel == null)
			{
				try
				{
					objModel = dal.GetModel(operateRId);
					// A null lookup is not cached, so a missing id queries the database again on
					// every call.
					if (objModel != null)
					{
						int ModelCache = ObteVel.Common.ConfigHelper.GetConfigInt("ModelCache");
						// Expiry is ModelCache minutes after now; a setting of 30 keeps the entry
						// for 30 minutes.
						ObteVel.Common.DataCache.SetCache(CacheKey, objModel, DateTime.Now.AddMinutes(ModelCache), TimeSpan.Zero);
					}
				}
				catch{}
			}
			// Returns null when the record is neither cached nor found.
			return (ObteVel.Model.OperateRecord)objModel;
		}

		
		/// <summary>
		/// 将对象转换为实体
		/// </summary>
		public List<ObteVel.Model.OperateRecord> DataTableToList(DataTable dt)
		{
			List<ObteVel.Model.OperateRecord> modelList = new List<ObteVel.Model.OperateRecord>();
			// An empty table skips the loop and returns an empty list, not null.
			int rowsCount = dt.Rows.Count;
			if (rowsCount > 0)
			{
				ObteVel.Model.OperateRecord model;
				for (int n = 0; n < rowsCount; n++)
				{
					model = dal.DataRowToModel(dt.Rows[n]);
					// Rows the converter maps to null are dropped, so the list can be shorter than
					// the table.
					if (model != null)
					{
						modelList.Add(model);
					}
				}
			}
			return modelList;
		}


        /// <summary>
        ///  分页获取操作记录列表
        /// </summary>
        /// <param name="proxyId">代理Id</param>
        /// <param name="startTime">开始时间 例如 2015-08-14 06:31:22</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="operateType">操作类型</param>
        /// <param name="startIndex">开始索引</param>
        /// <param name="endIndex">结束索引</param>
        /// <param name="doCount">值为1查询总数，值为0不查询</param>
        /// <returns></returns>
        public DataSet GetListByPage(int proxyId, string startTime, string endTime, string operateType, int startIndex, int endIndex, int doCount = 0)
        {
            return dal.GetListByPage(proxyId,startTime,endTime,operateType,startIndex,endIndex,doCount);

        }


		#endregion  BasicMethod
	}
}
