/*
 * Reads and writes pay orders through the Enterprise Library data block. Three query methods pass
 * filter, paging and sort arguments to stored procedures and return the raw DataSet. AddPayOrder
 * inserts through a stored procedure and reads the new id from its return value. GetModel runs a
 * parameterized select by id and maps the first row with ReaderBind. DataRowToModel builds the
 * same model type from a DataRow. Each method creates its own Database from the default
 * configuration, so calls share no state and need no set order.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using ObteVel.DBUtility;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
namespace ObteVel.DAL
{
    /// <summary>
    /// 数据访问类:PayOrder
    /// </summary>
    public class PayOrder 
    {
        /// <summary>
        /// 根据不同参数查询特定状态的订单，用于前台显示
        /// </summary>
        public DataSet GetUserPayOrders(int userid,  int orderStatus,  int startIndex, int endIndex,string handlerUserAccount,
            DateTime? startDate=null,DateTime? endDate = null,  int orderType = 200, short doCount = 0, int proxyId =0, int category=0,string orderByStr=null)
        {
            // CreateDatabase with no name resolves the default database configured for the data
            // block, and a fresh Database object is built on every call.
            Database dbHelp = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = dbHelp.GetStoredProcCommand("PR_GetUserPayOrders_v2");
            // Parameters are bound by name, so their order here does not matter, but each name
            // must match a parameter the procedure declares.
            dbHelp.AddInParameter(dbCommand, "ProxyId", DbType.Int32, proxyId);
            dbHelp.AddInParameter(dbCommand, "UserId", DbType.Int32, userid);
            dbHelp.AddInParameter(dbCommand, "OrderStatus", DbType.Int32, orderStatus);
            dbHelp.AddInParameter(dbCommand, "OrderType", DbType.Int32, orderType);
            dbHelp.AddInParameter(dbCommand, "StartDate", DbType.DateTime, startDate);
            dbHelp.AddInParameter(dbCommand, "EndDate", DbType.DateTime, endDate);
            dbHelp.AddInParameter(dbCommand, "Category", DbType.Int32, category);

            // The paging bounds and the count switch go to the procedure unchanged; nothing here
            // checks that startIndex is at most endIndex.
            dbHelp.AddInParameter(dbCommand, "StartIndex", DbType.Int32, startIndex);
            dbHelp.AddInParameter(dbCommand, "EndIndex", DbType.Int32, endIndex);
            dbHelp.AddInParameter(dbCommand, "DoCount", DbType.Int32, doCount);
            dbHelp.AddInParameter(dbCommand, "HandlerUserAccount", DbType.String, handlerUserAccount);
            // The sort string travels as a typed parameter and is not concatenated into SQL text
            // in this method; it is null unless the caller supplies one.
            dbHelp.AddInParameter(dbCommand, "OrderByStr", DbType.String, orderByStr);


            // ExecuteDataSet opens and closes the connection itself and returns each result set
            // the procedure yields as a table of one DataSet.
            return dbHelp.ExecuteDataSet(dbCommand);
        }
        /// <summary>
        /// 存储过程
        /// </summary>
        public DataSet StatisticUserPayOrders(int userid, int orderStatus, string handlerUserAccount,
          DateTime? startDate = null, DateTime? endDate = null, int orderType = 200,int proxyId=0,int category = 0)
        {
            Database dbHelp = DatabaseFactory.CreateDatabase();
            // Takes the same filters as the paged query minus StartIndex, EndIndex, DoCount and
            // OrderByStr, and returns whatever the v2 statistics procedure selects.
            DbCommand dbCommand = dbHelp.GetStoredProcCommand("PR_StatisticUserPayOrders_v2");
            dbHelp.AddInParameter(dbCommand, "ProxyId", DbType.Int32, proxyId);
            dbHelp.AddInParameter(dbCommand, "UserId", DbType.Int32, userid);
            dbHelp.AddInParameter(dbCommand, "OrderStatus", DbType.Int32, orderStatus);
            dbHelp.AddInParameter(dbCommand, "OrderType", DbType.Int32, orderType);
            dbHelp.AddInParameter(dbCommand, "StartDate", DbType.DateTime, startDate);
            dbHelp.AddInParameter(dbCommand, "EndDate", DbType.DateTime, endDate);
            dbHelp.AddInParameter(dbCommand, "Category", DbType.Int32, category);
            dbHelp.AddInParameter(dbCommand, "HandlerUserAccount", DbType.String, handlerUserAccount);
            return dbHelp.ExecuteDataSet(dbCommand);
        }

        /// <summary>
        /// 根据状态查询
        /// </summary>
        public DataSet GetUserPayOrders(int userid, DateTime? orderTime, int startIndex, int endIndex, short doCount = 0,int orderType = 200, int orderStatus = 99, int proxyId = 0, int category = 0, string orderByStr=null)
        {
            Database dbHelp = DatabaseFactory.CreateDatabase();
            // Filters on a single orderTime instead of a start and end date; when omitted,
            // orderStatus 99 and orderType 200 are sent as literal values.
            DbCommand dbCommand = dbHelp.GetStoredProcCommand("PR_GetUserPayOrders_v3");
            dbHelp.AddInParameter(dbCommand, "ProxyId", DbType.Int32, proxyId);
            dbHelp.AddInParameter(dbCommand, "UserId", DbType.Int32, userid);
            dbHelp.AddInParameter(dbCommand, "OrderStatus", DbType.Int32, orderStatus);
            dbHelp.AddInParameter(dbCommand, "OrderType", DbType.Int32, orderType);
            dbHelp.AddInParameter(dbCommand, "orderTime", DbType.DateTime, orderTime);
            dbHelp.AddInParameter(dbCommand, "Category", DbType.Int32, category);

            dbHelp.AddInParameter(dbCommand, "StartIndex", DbType.Int32, startIndex);
            dbHelp.AddInParameter(dbCommand, "EndIndex", DbType.Int32, endIndex);
            // DoCount is declared Int16 here, matching the short argument.
            dbHelp.AddInParameter(dbCommand, "DoCount", DbType.Int16, doCount);
            dbHelp.AddInParameter(dbCommand, "OrderByStr", DbType.String, orderByStr);

            return dbHelp.ExecuteDataSet(dbCommand);
        }

        #region  BasicMethod

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int AddPayOrder(int userid, string orderNo, int orderStatus, int payAmount,long gameAmount,int orderType, string submitRemark, string threeOrderNo = null)
        {
            Database dbHelp;
            DbCommand dbCommand;
            dbHelp = DatabaseFactory.CreateDatabase();
            // The new order is written by the procedure, and this method issues no SQL of its own.
            dbCommand = dbHelp.GetStoredProcCommand("PR_AddPayOrder_v2");
         
            dbHelp.AddInParameter(dbCommand, "orderNo", DbType.String, orderNo);
            dbHelp.AddInParameter(dbCommand, "userid", DbType.Int32, userid);
            // orderStatus and orderType are C# ints but bound as Int16, so their values have to
            // fit in -32768..32767 to convert.
            dbHelp.AddInParameter(dbCommand, "orderStatus", DbType.Int16, orderStatus);
            dbHelp.AddInParameter(dbCommand, "payamount", DbType.Int32, payAmount);
            dbHelp.AddInParameter(dbCommand, "gameAmount", DbType.Int64, gameAmount);
            // threeOrderNo defaults to null when the caller has no third-party order number.
            dbHelp.AddInParameter(dbCommand, "threeOrderNo", DbType.String, threeOrderNo);
            dbHelp.AddInParameter(dbCommand, "orderType", DbType.Int16, orderType);
            dbHelp.AddInParameter(dbCommand, "submitRemark", DbType.String, submitRemark);
            // The new id comes back as the procedure's RETURN value, not as a result set or output
            // parameter, hence the ReturnValue direction.
            dbHelp.AddParameter(dbCommand, "orderId", DbType.Int32, 8, ParameterDirection.ReturnValue, true, 0, 0, "", DataRowVersion.Default, 0);
            // The return-value parameter is filled only after the command executes, so this call
            // must come before GetParameterValue.
            dbHelp.ExecuteNonQuery(dbCommand);
            // The value is converted through its string form; a RETURN of 1234 becomes "1234" and
            // then 1234.
            return Convert.ToInt32(dbHelp.GetParameterValue(dbCommand, "orderId").ToString());
        }

        

        /// <summary>
        /// 根据订单编号获取订单信息
        /// </summary>
        public ObteVel.Model.PayOrder GetModel(long OrderId)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select  ");
            // The select list supplies every column ReaderBind reads by name, including
            // orderCategory; dropping one makes ReaderBind fail on that lookup.
            strSql.Append(" OrderId,UserId,ProxyId,OrderNo,OrderStatus,PayAmount,OrderTime,ThreeOrderNo,CancelRemark,OrderType,submitRemark,gameAmount,orderCategory ");
            strSql.Append(" from PayOrder ");
            strSql.Append(" where OrderId=@OrderId");

            Database dbHelp = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = dbHelp.GetSqlStringCommand(strSql.ToString());
            // The id is bound as Int64 to match the long argument rather than being formatted into
            // the SQL string.
            dbHelp.AddInParameter(dbCommand, "OrderId", DbType.Int64, OrderId);

            ObteVel.Model.PayOrder model = null;
            // The using block disposes the reader before the method returns, whether or not a row
            // was found.
            using (IDataReader dataReader = dbHelp.ExecuteReader(dbCommand))
            {
                // Only the first row is mapped; when no order has this id the method returns null,
                // so callers must check for it.
                if (dataReader.Read())
                {
                    model = ReaderBind(dataReader);
                }
            }
            return model;
        }


        /// <summary>
        /// 对象实体绑定数据
        /// </summary>
        public ObteVel.Model.PayOrder ReaderBind(IDataReader dataReader)
        {
            // Fields whose column is null keep the model's default values, since each assignment
            // is guarded.
            ObteVel.Model.PayOrder model = new ObteVel.Model.PayOrder();
            object ojb;

            ojb = dataReader["OrderId"];
            // The guard skips DBNull, and the cast is a direct unboxing, so the column's CLR type
            // must match exactly; a bigint column gives long, and an int column cast to long would
            // throw InvalidCastException.
            if (ojb != null && ojb != DBNull.Value)
            {
                model.OrderId = (long)ojb;
            }
            // DBNull.ToString() returns an empty string, so a null OrderNo becomes "" rather than
            // null; ThreeOrderNo and both remarks behave the same way.
            model.OrderNo = dataReader["OrderNo"].ToString();

            ojb = dataReader["UserId"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.UserId = (int)ojb;
            }

            ojb = dataReader["OrderStatus"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.OrderStatus = (int)ojb;
            }

            ojb = dataReader["PayAmount"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.PayAmount = (long)ojb;
            }

            // The nested checks have the same effect as the combined test used for the other
            // columns.
            ojb = dataReader["GameAmount"];
            if (ojb != null)
            {
                if (ojb != DBNull.Value)
                {
                    model.GameAmount = (long)ojb;
                }
            }
            model.ThreeOrderNo = dataReader["ThreeOrderNo"].ToString();

            ojb = dataReader["OrderType"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.OrderType = (int)ojb;
            }

            // OrderTime is unboxed directly to DateTime and is set only when the column holds a
            // value.
            ojb = dataReader["OrderTime"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.OrderTime = (DateTime)ojb;
            }
            model.SubmitRemark = dataReader["submitRemark"].ToString();
            model.CancelRemark = dataReader["CancelRemark"].ToString();

            ojb = dataReader["ProxyId"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.ProxyId = (int)ojb;
            }

            // This lookup requires the reader to contain an orderCategory column, as the select in
            // GetModel does.
            ojb = dataReader["orderCategory"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.OrderCategory = (int)ojb;
            }
            return model;
        }


        /// <summary>
        /// 对象实体绑定数据
        /// </summary>
        public ObteVel.Model.PayOrder DataRowToModel(DataRow row)
        {
            // Unlike ReaderBind, every value is turned into a string and parsed, so numeric
            // columns of any integer type map into the model; a null row yields an empty model.
            ObteVel.Model.PayOrder model = new ObteVel.Model.PayOrder();
            if (row != null)
            {
                // A DataRow holds DBNull rather than null for missing values, and DBNull
                // stringifies to "", so the empty-string test is what skips null cells; each named
                // column must exist in the row's table.
                if (row["OrderId"] != null && row["OrderId"].ToString() != "")
                {
                    model.OrderId = long.Parse(row["OrderId"].ToString());
                }
                if (row["UserId"] != null && row["UserId"].ToString() != "")
                {
                    model.UserId = int.Parse(row["UserId"].ToString());
                }
                if (row["ProxyId"] != null && row["ProxyId"].ToString() != "")
                {
                    model.ProxyId = int.Parse(row["ProxyId"].ToString());
                }
                // String fields are copied without the empty check, so a DBNull OrderNo becomes
                // "".
                if (row["OrderNo"] != null)
                {
                    model.OrderNo = row["OrderNo"].ToString();
                }
                if (row["OrderStatus"] != null && row["OrderStatus"].ToString() != "")
                {
                    model.OrderStatus = int.Parse(row["OrderStatus"].ToString());
                }
                if (row["orderCategory"] != null && row["orderCategory"].ToString() != "")
                {
                    model.OrderCategory = int.Parse(row["orderCategory"].ToString());
                }
                if (row["PayAmount"] != null && row["PayAmount"].ToString() != "")
                {
                    model.PayAmount = long.Parse(row["PayAmount"].ToString());
                }
                // The nested checks have the same effect as the combined tests on the other
                // numeric columns.
                if (row["GameAmount"] != null)
                {
                    if (row["GameAmount"].ToString() != "")
                    {
                        model.GameAmount = long.Parse(row["GameAmount"].ToString());
                    }
                }
                if (row["ThreeOrderNo"] != null)
                {
                    model.ThreeOrderNo = row["ThreeOrderNo"].ToString();
                }
                if (row["OrderType"] != null && row["OrderType"].ToString() != "")
                {
                    model.OrderType = int.Parse(row["OrderType"].ToString());
                }
                if (row["OrderTime"] != null && row["OrderTime"].ToString() != "")
                {
                    // OrderTime is formatted and parsed again under the current culture; a value
                    // that would not parse back makes DateTime.Parse throw FormatException.
                    model.OrderTime = DateTime.Parse(row["OrderTime"].ToString());
                }
                if (row["submitRemark"] != null)
                {
                    model.SubmitRemark = row["submitRemark"].ToString();
                }
                // CancelRemark is copied the same way as the other strings, becoming "" when the
                // cell is DBNull.
                if (row["CancelRemark"] != null)
                {
                    model.CancelRemark = row["CancelRemark"].ToString();
                }
            }
            return model;
        }

        #endregion  BasicMethod

    }
}
