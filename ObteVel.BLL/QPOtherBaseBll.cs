/*
 * Business layer for assorted lookups: system settings, paged news, the roulette list and draws,
 * account score data and user sessions. Most methods pass their arguments straight to
 * QPOtherBaseDal. The two GetSystemSetValueForCache overloads add a read-through cache over
 * GetSystemSetValueByName. They use DataCache.GetCacheByExpire and SetCacheAndExpire and differ
 * only in how the expiry is chosen.
 */
using System;
using System.Data;
using ObteVel.Common;
using ObteVel.Model;


namespace ObteVel.BLL
{
    /// <summary>
    /// 其他基础模块
    /// </summary>
    public class QPOtherBaseBll
    {
        /// <summary>
        /// One data-layer instance per object, shared by every method here.
        /// </summary>
        private readonly DAL.QPOtherBaseDal _dal = new DAL.QPOtherBaseDal();
        /// <summary>
        /// 从百家乐游戏服务器配置获取配置项
        /// </summary>
        /// <param name="setName">配置字段</param>
        /// <returns></returns>
        public string GetSystemSetValueByName(string setName)
        {
            return _dal.GetSystemSetValueByName(setName);
        }
        /// <summary>
        /// The cache key is setName itself with no prefix, so both overloads read and write the
        /// same entry for a given name.
        /// </summary>
        public string GetSystemSetValueForCache(string setName)
        {

            string setValue = string.Empty;
            // A hit is turned into a string with ToString, whatever type was stored.
            object objCache = DataCache.GetCacheByExpire(setName);
            if (objCache != null)
            {
                setValue = objCache.ToString();
            }
            else
            {
                // Unlike the cached lookups in the other classes, this has no try/catch, so
                // data-layer exceptions reach the caller.
                setValue = _dal.GetSystemSetValueByName(setName);
                // The value is stored without a null check and expires five minutes after the
                // miss, with no sliding renewal.
                DataCache.SetCacheAndExpire(setName, setValue, DateTime.Now.AddMinutes(5), TimeSpan.Zero);
            }
            return setValue;
        }

        /// <summary>
        /// 缓存 配置值 配置参数的时间有效期
        /// </summary>
        /// <param name="setName"></param>
        /// <param name="expireTime"></param>
        /// <returns></returns>
        public string GetSystemSetValueForCache(string setName, DateTime expireTime)
        {
            string setValue = string.Empty;
            object objCache = DataCache.GetCacheByExpire(setName);
            if (objCache != null)
            {
                setValue = objCache.ToString();
            }
            else
            {
                setValue = _dal.GetSystemSetValueByName(setName);
                DataCache.SetCacheAndExpire(setName, setValue, expireTime, TimeSpan.Zero);
            }
            return setValue;
        }
        /// <summary>
        /// 获取新闻列表信息(新闻、更新、活动等)
        /// </summary>
        /// <param name="pageIndex">分页索引(第几页)</param>
        /// <param name="pageSize">分页大小(每页显示多少条)</param>
        /// <param name="classId">新闻类别(类别为null时，返回所有类别)</param>
        /// <param name="showType">模板类型(模板类型为null时，返回所有类型)</param>
        /// <returns></returns>
        public DataSet GetNewsList(int pageIndex, int pageSize, int? classId = null, short? showType = null)
        {
            // Null classId or showType is forwarded unchanged; per the summary, null means no
            // filtering on that field.
            return _dal.GetNewsList(pageIndex, pageSize, classId, showType);
        }

        /// <summary>
        /// 获取转盘列表
        /// </summary>
        /// <returns></returns>
        public DataSet GetRouletteList()
        {
            return _dal.GetRouletteList();
        }

        /// <summary>
        /// 抽奖转盘
        /// </summary>
        /// <param name="rouletteId"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public DataSet CalculateLuckDraw(int rouletteId, int userId, string ip)
        {
            // The caller's ip travels with the draw request.
            return _dal.CalculateLuckDraw(rouletteId, userId, ip);
        }
        public DataSet GetAccountScoreInfo(string account, int userId)
        {
            // Both account and userId are forwarded; this class does not pick between them.
            return _dal.GetAccountScoreInfo(account, userId);
        }

        /// <summary>
        /// 获取用户Session
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public string GetUserSession(int userId)
        {
            return _dal.GetUserSession(userId);
        }
    }
}
