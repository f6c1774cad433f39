/*
 * Business-layer access to game data that forwards game-list and system-status lookups to the data
 * layer. One status lookup is cached briefly in DataCache. GetModelByCache builds a key from a
 * StringResources prefix plus the status name, tries the cache, and on a miss reads through
 * dalSys.
 */
using System;
using System.Collections.Generic;
using ObteVel.Common;



namespace ObteVel.BLL
{
	public class Game
	{
        private readonly DAL.Game dal = new DAL.Game();
        private readonly DAL.SystemStatusInfo dalSys = new DAL.SystemStatusInfo();
        /// <summary>
        /// Used with AddMilliseconds, so the default of 300 keeps an entry for 0.3 seconds.
        /// </summary>
        private int cacheTime = 300;
		public Game()
		{
			
		}
		/// <summary>
		/// 获得数据实体
		/// </summary>
		/// <param name="StatusName"></param>
		/// <returns></returns>
		public ObteVel.Model.SystemStatusInfo GetModel(string StatusName)
		{
            return dalSys.GetModel(StatusName);
		}
        /// <summary>
        /// 获得数据实体 (走缓存)
        /// </summary>
        /// <param name="StatusName"></param>
        /// <returns></returns>
        public ObteVel.Model.SystemStatusInfo GetModelByCache(string StatusName)
        {

            // Each status name gets its own entry: the name is appended to the same prefix.
            string CacheKey = StringResources.OZJBWsd7v(618) + StatusName;
            object objModel = DataCache.GetCache(CacheKey);
            if (objModel == null)
            {
                // Any exception from the read is swallowed, so a failed lookup returns null rather
                // than throwing.
                try
                {
                    objModel = dalSys.GetModel(StatusName);
                   
                    // A null result is not cached, so an unknown name goes to the data layer on
                    // every call.
                    if (objModel != null)
                    {
                        // The expiry is absolute; TimeSpan.Zero means reads do not extend it.
                        DataCache.SetCache(CacheKey, objModel, DateTime.Now.AddMilliseconds(cacheTime), TimeSpan.Zero);
                    }
                }
                catch{}
            }
            return (ObteVel.Model.SystemStatusInfo)objModel;
        }
       
        /// <summary>
        /// 获取游戏列表
        /// <param name="isEnable"> 1只显示游戏,2显示所有游戏 </param>
        /// </summary>
        /// <returns></returns>
        public List<ObteVel.Model.Game> GetListArray(int isEnable)
        {
            return dal.GetListArray(isEnable);
        }

        /// <summary>
        /// 游戏重点参数配置
        /// </summary>
        /// <returns></returns>
        public ObteVel.Model.SystemStatusInfo GetCurrencyExchangeRateConfig()
        {
            // Not cached: every call reads the row through dalSys.
            string key = StringResources.OZJBWsd7v(666);
            return dalSys.GetModel(key);
        }
    }
}
