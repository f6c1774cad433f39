using ObteVel.DAL;
using System.Data;

namespace ObteVel.BLL
{
    /// <summary>
    /// Every method forwards its arguments to OfficialWap and returns its DataSet unchanged, so all
    /// paging and filtering rules live in the data layer.
    /// </summary>
    public class OfficialWapBLL
    {
        /// <summary>
        /// One data-layer object per OfficialWapBLL instance, shared by all its calls.
        /// </summary>
        private readonly OfficialWap dal = new OfficialWap();

        /// <summary>
        /// 获取新闻列表
        /// </summary>
        /// <param name="pageIndex">页码索引,从1开始</param>
        /// <param name="pageSize">每一页显示多少条</param>
        /// <param name="classId">分类ID，null 则查全表</param>
        /// <param name="showType">展示方式 null 则查全表</param>
        /// <returns></returns>
        public DataSet GetNewsList(int pageIndex, int pageSize, int? classId = null, short? showType = null)
        {
            // pageIndex and pageSize are not range-checked here, so zero or negative values reach
            // the data layer as given.
            return dal.GetNewsList(pageIndex, pageSize, classId, showType);
        }

        /// <summary>
        /// 获取新闻详情
        /// </summary>
        /// <param name="newId">新闻ID</param>
        /// <returns></returns>
        public DataSet GetNewsById(int newId)
        {
            return dal.GetNewsById(newId);
        }

        /// <summary>
        /// 获取所有所有公告分类
        /// </summary>
        /// <returns></returns>
        public DataSet GetAllKinds()
        {
            return dal.GetAllKinds();
        }

        /// <summary>
        /// 根据游戏ID获取游戏的相关简介
        /// </summary>
        /// <param name="gameId">游戏ID</param>
        /// <returns></returns>
        public DataSet GetGameIntroductionByGameId(int gameId)
        {
            return dal.GetGameIntroductionByGameId(gameId);
        }
    }
}
