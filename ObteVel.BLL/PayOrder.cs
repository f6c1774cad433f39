/*
 * Exposes pay-order queries, counts, inserts and row-to-model conversion by forwarding to one
 * DAL.PayOrder instance. Most methods pass their arguments straight through.
 * StatisticUserPayOrders(int, DateTime?, ...) reads a single count cell from the DAL result, and
 * GetPayOrders turns the first result table into models through DataTableToList.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace ObteVel.BLL
{
    public class PayOrder
    {
        /// <summary>
        /// Instance field, so each BLL.PayOrder holds its own DAL object rather than sharing one.
        /// </summary>
        private readonly DAL.PayOrder dal = new DAL.PayOrder();
        public DataSet GetUserPayOrders(int userid, int orderStatus, int startIndex, int endIndex, string handlerUserAccount, DateTime? startDate = null, DateTime? endDate = null, int orderType = 200, short doCount = 0, int proxyId = 0, int category = 0, string orderByStr = null)
        {
            return dal.GetUserPayOrders(userid, orderStatus, startIndex, endIndex, handlerUserAccount, startDate, endDate, orderType, doCount, proxyId, category, orderByStr);
        }
        /// <summary>
        /// Unlike the overload above, this one takes a single orderTime instead of a date range and
        /// no handler account. It reorders its arguments to match the order of the DAL overload.
        /// </summary>
        public DataSet GetUserPayOrders(int userid, int orderStatus, int startIndex, int endIndex, DateTime? orderTime = null, int orderType = 200, short doCount = 0, int proxyId = 0, int category = 0, string orderByStr = null)
        {
            return dal.GetUserPayOrders(userid, orderTime, startIndex, endIndex, doCount, orderType, orderStatus, proxyId, category, orderByStr);
        }
        public int StatisticUserPayOrders(int userid, DateTime? orderTime, int orderType = 200, int orderStatus = 99)
        {
            int recordCount = 0;
            var startIndex = 0;
            var endIndex = 0;
            // doCount is set from SPSearchType.Count with both indexes at 0. The result is the
            // first cell of the first table, e.g. a cell holding "7" returns 7, and a null DataSet
            // leaves 0.
            short doCount = (short)Model.Enum.SPSearchType.Count;
            var dsOrder = dal.GetUserPayOrders(userid, orderTime, startIndex, endIndex, doCount, orderType, orderStatus);
            if (dsOrder != null)
            {
                recordCount = Int32.Parse(dsOrder.Tables[0].Rows[0][0].ToString());
            }
            return recordCount;
        }

        public DataSet StatisticUserPayOrders(int userid, int orderStatus, string handlerUserAccount, DateTime? startDate = null, DateTime? endDate = null, int orderType = 200, int proxyId = 0, int category = 0)
        {
            return dal.StatisticUserPayOrders(userid, orderStatus, handlerUserAccount, startDate, endDate, orderType, proxyId, category);
        }

        /// <summary>
        /// Returns null, not an empty list, when the first table has no rows, because
        /// DataTableToList does so.
        /// </summary>
        public List<ObteVel.Model.PayOrder> GetPayOrders(int userid, DateTime? orderTime, int startIndex, int endIndex, short doCount = 0, int orderType = 200, int orderStatus = 99)
        {
            DataSet dsOrder = dal.GetUserPayOrders(userid, orderTime, startIndex, endIndex, doCount, orderType, orderStatus);
            return DataTableToList(dsOrder.Tables[0]);
        }

        public int AddPayOrder(int userid, string orderNo, int orderStatus, int payAmount, long gameAmount, int orderType, string submitRemark, string threeOrderNo = null)
        {
            return dal.AddPayOrder(userid, orderNo, orderStatus, payAmount, gameAmount, orderType, submitRemark, threeOrderNo);
        }

        /// <summary>
        /// Yields null for a null or row-less table. Otherwise every row is converted by the DAL
        /// and added, including any null model the DAL returns.
        /// </summary>
        public List<ObteVel.Model.PayOrder> DataTableToList(DataTable dtSource)
        {
            List<ObteVel.Model.PayOrder> modelList = null;
            if (dtSource != null && dtSource.Rows.Count > 0)
            {
                modelList = new List<ObteVel.Model.PayOrder>();
            }
            else
                return modelList;
            ObteVel.Model.PayOrder model = null;
            foreach (DataRow dr in dtSource.Rows)
            {
                model = dal.DataRowToModel(dr);
                modelList.Add(model);
            }
            return modelList;
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public Model.PayOrder GetModel(long OrderId)
        {
            return dal.GetModel(OrderId);
        }
    }
}
