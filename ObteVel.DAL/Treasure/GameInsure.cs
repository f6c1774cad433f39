/*
 * Data-access methods for a game's bank (insure) account: card top-up, deposit, withdrawal,
 * transfer, and paged queries of the bank trade history. Each call opens the database named by
 * ConfigDb through the Enterprise Library DatabaseFactory, binds its parameters, and runs either a
 * stored procedure or an inline SQL block. Nothing is kept between calls, so the methods may be
 * called in any order. The procedures report failure through an @strErrorDescribe output
 * parameter, and deposit, withdrawal and transfer also through a return code; the write methods
 * either throw that text as an Exception or wrap it in a Message. The two history queries share
 * ReaderBind to turn each row into a RecordInsure.
 */
using System; 
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace ObteVel.DAL.Treasure
{
    /// <summary>
    /// 财富表现层
    /// </summary>
    public class GameInsure
    {
        /// <summary>
        ///配置文件里Action数据库ConnStr连接的值
        /// </summary>
        private string ConfigDb { get { return "RecordPrimaryDB"; } }
        /// <summary>
        ///充值赠送
        /// </summary>
        /// <param name="operUserID">充值人ID</param>
        /// <param name="serialId">充值卡号</param>
        /// <param name="password">充值卡密码</param>
        /// <param name="accounts">游戏账户</param>
        /// <param name="ip">Ip</param>
        /// <returns></returns>
        public DataSet FilledLivcard(int operUserID, string serialId, string password, string accounts, string ip)
        {
            // Runs USP_GS_FilledLivcard and returns its result set. A non-blank @strErrorDescribe
            // is raised as an Exception carrying that text. Otherwise the DataSet is returned only
            // when it holds at least one table, and a run with no tables ends in a generic failure
            // Exception, so callers never get a table-less DataSet back.
            Microsoft.Practices.EnterpriseLibrary.Data.Database database;
            DbCommand dbCommand;
            DataSet ds;
            database = DatabaseFactory.CreateDatabase(ConfigDb);
            dbCommand = database.GetStoredProcCommand("USP_GS_FilledLivcard");
            database.AddInParameter(dbCommand, "OperUserID", DbType.Int32, operUserID);
            database.AddInParameter(dbCommand, "SerialNumber", DbType.String, serialId);
            database.AddInParameter(dbCommand, "Password", DbType.String, password);
            database.AddInParameter(dbCommand, "Accounts", DbType.String, accounts);
            database.AddInParameter(dbCommand, "@strClientIP", DbType.String, ip);
            // Room for 100 characters; the procedure writes its failure message here, and it is
            // read only after ExecuteDataSet has finished.
            database.AddOutParameter(dbCommand, "@strErrorDescribe", DbType.String, 100);
            ds = database.ExecuteDataSet(dbCommand);

            object obj = database.GetParameterValue(dbCommand, "@strErrorDescribe");
            // The output value may be null or DBNull; DBNull's text is empty, so both cases fall
            // through to the table check below without throwing.
            if (obj != null)
            {
                if (!String.IsNullOrWhiteSpace(obj.ToString()))
                {
                    throw new Exception(obj.ToString());
                }
            }
            // Reached only with a blank error text. For example, one returned table sends ds back,
            // while zero tables lead to the exception below.
            if (ds.Tables.Count > 0)
            {
                return ds;
            }
            // Also reached when the procedure returns neither a result set nor any error text.
            throw new Exception("充值卡充值失败。。请稍后再试");
        }

        /// <summary>
        ///银行存款操作
        /// </summary>
        /// <param name="userID">用户ID 用户必须登陆才可以操作</param>
        /// <param name="TradeScore">操作的道具数量</param>
        /// <param name="minTradeScore">存款时的最低操作费</param>
        /// <param name="clientIP"></param>
        /// <param name="note">备注</param>
        /// <returns>Message实体类</returns>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ObteVel.Model.Message<ObteVel.Model.Treasure.GameScoreInfo> InsureIn(int userID, int TradeScore, int minTradeScore, string clientIP, string note)
        {
            // Deposits TradeScore into the user's bank through USP_GP_UserSaveScoreByGameID, with
            // minTradeScore passed as @lTradeGameFee. Rows the procedure returns are mapped to
            // GameScoreInfo, then the error text and the procedure's return code are read. A
            // non-blank error text is thrown; otherwise the raw return code, the text and the row
            // list go back in a Message.
            Microsoft.Practices.EnterpriseLibrary.Data.Database database;
            DbCommand dbCommand;
            IDataReader dataReader;
            database = DatabaseFactory.CreateDatabase(ConfigDb);
            dbCommand = database.GetStoredProcCommand("USP_GP_UserSaveScoreByGameID");
            database.AddInParameter(dbCommand, "@dwUserID", DbType.Int32, userID);
            database.AddInParameter(dbCommand, "@lTradeGameFee", DbType.String, minTradeScore);
            database.AddInParameter(dbCommand, "@lTradeScore", DbType.String, TradeScore);
            database.AddInParameter(dbCommand, "@strClientIP", DbType.String, clientIP);
            database.AddInParameter(dbCommand, "@strNote", DbType.String, note);
            database.AddOutParameter(dbCommand, "@strErrorDescribe", DbType.String, 100);
            //添加返回值
            database.AddParameter(dbCommand, "ReturnValue", DbType.Int16, 8, ParameterDirection.ReturnValue, false, 0, 0, string.Empty, DataRowVersion.Default, 0);
            //操作
            using (dataReader = database.ExecuteReader(dbCommand))
            {
                // This single GameScoreInfo instance serves only as the binder; each row is turned
                // into a list item by its ReaderBind.
                GameScoreInfo gsi = new GameScoreInfo();
                List<ObteVel.Model.Treasure.GameScoreInfo> list = new List<ObteVel.Model.Treasure.GameScoreInfo>();
                while (dataReader.Read())
                {
                    list.Add(gsi.ReaderBind(dataReader));
                }
                // The reader must be read to the end and closed before the output and return
                // values are fetched: ADO.NET providers such as SqlClient fill them only once the
                // result stream is finished, so reading them earlier gives no values.
                dataReader.Close();
                object obj = database.GetParameterValue(dbCommand, "@strErrorDescribe");
                // Parsed from its text, so the procedure must set a return value; an empty value
                // makes int.Parse throw FormatException before the error-text check below runs.
                int sign = int.Parse(database.GetParameterValue(dbCommand, "ReturnValue").ToString());
                if (obj != null && !String.IsNullOrWhiteSpace(obj.ToString()))
                {
                    throw new Exception(obj.ToString());

                }
                // Reached only with a blank error text; sign is passed on as the procedure's raw
                // code, whereas InsureOut passes whether the code equals 0.
                return new ObteVel.Model.Message<ObteVel.Model.Treasure.GameScoreInfo>(sign, obj.ToString(), list);
             }
        }

        /// <summary>
        /// 银行取款操作
        /// </summary>
        /// <param name="userID">用户ID 用户必须登陆才可以操作</param>
        /// <param name="insurePass">用户保险柜密码</param>
        /// <param name="TradeScore">交易数量</param>
        /// <param name="minTradeScore">最低交易数量</param>
        /// <param name="clientIP">IP</param>
        /// <param name="note">备注</param>
        /// <returns>Message实体类</returns>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ObteVel.Model.Message<ObteVel.Model.Treasure.GameScoreInfo> InsureOut(int userID, string insurePass, int TradeScore, int minTradeScore, string clientIP, string note)
        {
            // Withdraws TradeScore from the bank through USP_GP_UserTakeScoreByGameID, with the
            // procedure checking insurePass. The flow matches InsureIn: bind, read all
            // GameScoreInfo rows, close the reader, then read the error text and return code,
            // throwing on a non-blank error.
            Microsoft.Practices.EnterpriseLibrary.Data.Database database;
            DbCommand dbCommand;
            IDataReader dataReader;
            database = DatabaseFactory.CreateDatabase(ConfigDb);
            dbCommand = database.GetStoredProcCommand("USP_GP_UserTakeScoreByGameID");
            //取款人ID
            database.AddInParameter(dbCommand, "@dwUserID", DbType.Int32, userID);
            //保险柜密码
            database.AddInParameter(dbCommand, "@strPassword", DbType.String, insurePass);
            //最低交易数量
            database.AddInParameter(dbCommand, "@lTradeGameFee", DbType.Int32, minTradeScore);
            //交易数量
            database.AddInParameter(dbCommand, "@lTradeScore", DbType.Int32, TradeScore);
            //记录IP
            database.AddInParameter(dbCommand, "@strClientIP", DbType.String, clientIP);
            //添加备注
            database.AddInParameter(dbCommand, "@strNote", DbType.String, note);
            //错误的描述Out
            database.AddOutParameter(dbCommand, "@strErrorDescribe", DbType.String, 100);
            //添加返回值
            database.AddParameter(dbCommand, "ReturnValue", DbType.Int16, 8, ParameterDirection.ReturnValue, false, 0, 0, string.Empty, DataRowVersion.Default, 0);
            //操作
            using (dataReader = database.ExecuteReader(dbCommand))
            {
                GameScoreInfo gsi = new GameScoreInfo();
                List<ObteVel.Model.Treasure.GameScoreInfo> list = new List<ObteVel.Model.Treasure.GameScoreInfo>();
                while (dataReader.Read())
                {
                    list.Add(gsi.ReaderBind(dataReader));
                }
                // Closed first so the output and return values read below are filled.
                dataReader.Close();
                object obj = database.GetParameterValue(dbCommand, "@strErrorDescribe");
                int sign = int.Parse(database.GetParameterValue(dbCommand, "ReturnValue").ToString());
                if (obj != null && !String.IsNullOrWhiteSpace(obj.ToString()))
                {
                    throw new Exception(obj.ToString());
                }
                // Success means the return code is 0; for example, a code of 1 with a blank error
                // text yields a Message marked as failed but with the rows still attached.
                return new Model.Message<Model.Treasure.GameScoreInfo>((sign == 0), obj.ToString(), list);
               
            }
        }

        /// <summary>
        /// 银行转账操作
        /// </summary>
        /// <param name="srcUserID">自己的ID</param>
        /// <param name="insurePass">原用户的游戏内的保险柜密码</param>
        /// <param name="dstUserId">目标游戏会员的ID</param>
        /// <param name="tradeScore">操作人要转账的财富</param>
        ///  <param name="minTradeScore">最低的交易财富数</param>
        /// <param name="clientIP">IP</param>
        /// <param name="note">备注</param>
        /// <param name="tradeType">操作类型 2,给其他人转账，5取款人领取赠送,6转账人撤销 7后台冲值 9限时财富赠送</param>
        /// <returns>Message实体类的WarningCode警告代码</returns>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ObteVel.Model.Message<bool> InsureTransfer(int srcUserID, string insurePass, int dstUserId, int tradeScore, int minTradeScore, string clientIP, string note, int tradeType)
        {
            // Moves tradeScore from srcUserID's bank to dstUserId via USP_GS_UserInsureTransfer,
            // with tradeType selecting the kind of trade listed above. Unlike deposit and
            // withdrawal it never throws on an error text; both the text and the success flag go
            // back in the Message, so callers must inspect it.
            Microsoft.Practices.EnterpriseLibrary.Data.Database database;
            DbCommand dbCommand;
            database = DatabaseFactory.CreateDatabase(ConfigDb);
            dbCommand = database.GetStoredProcCommand("USP_GS_UserInsureTransfer");
            //自己的ID
            database.AddInParameter(dbCommand, "@SourceUserID", DbType.Int32, srcUserID);
            //原用户的游戏内的保险柜密码
            database.AddInParameter(dbCommand, "@strPassword", DbType.String, insurePass);
            //目标游戏会员的ID
            database.AddInParameter(dbCommand, "@TargetUserID", DbType.Int32, dstUserId);
            //最低的交易财富数
            database.AddInParameter(dbCommand, "@lTradeGameFee", DbType.String, minTradeScore);
            //发送用户要转账的财富
            database.AddInParameter(dbCommand, "@lTradeScore", DbType.String, tradeScore);
            //IP
            database.AddInParameter(dbCommand, "@strClientIP", DbType.String, clientIP);
            //备注
            database.AddInParameter(dbCommand, "@strNote", DbType.String, note);
            //操作类型
            database.AddInParameter(dbCommand, "@TradeType", DbType.Int32, tradeType);

            // 127 characters here, more than the 100 used by the other procedures in this class.
            database.AddOutParameter(dbCommand, "@strErrorDescribe", DbType.String, 127);
            //添加返回值
            database.AddParameter(dbCommand, "ReturnValue", DbType.Int16, 8, ParameterDirection.ReturnValue, false, 0, 0, string.Empty, DataRowVersion.Default, 0);
            //操作

            database.ExecuteScalar(dbCommand);
            // The scalar result above is discarded; the outcome is carried only by this output
            // parameter and the return code read next.
            object obj = database.GetParameterValue(dbCommand, "@strErrorDescribe");
            int sign = int.Parse(database.GetParameterValue(dbCommand, "ReturnValue").ToString());
            // Return code 0 becomes true and any other code false; the error text is returned
            // as-is alongside the flag.
            return new Model.Message<bool>((sign == 0), obj.ToString());

             
        }

        /// <summary>
        /// 银行交易记录
        /// </summary>
        /// <param name="userId">用户的UserID(主UserInfo的ID)</param>
        /// <param name="tradeType">交易类型 2为转给其他人  7表示后台转账的交易
        /// 若查所以交易类型 写-1</param>
        /// <param name="pageIndex">要查的页码</param>
        /// <param name="pageSize">每页显示的行数</param>
        /// <returns>RecordInsure类的List</returns>
        public List<ObteVel.Model.Treasure.RecordInsure> GetInsureTradeRecord(int userId, int tradeType, int pageIndex, int pageSize)
        {
            // Builds one SQL block that first looks up, in JalsarioUserScoreTableInfo, the name of
            // the table holding this user's trade records, then runs a query against that table
            // with EXECUTE IMMEDIATE, because a table name cannot be bound as a parameter. Rows
            // where the user is source or target are numbered newest first by RecordID DESC, and
            // only numbers startNumber through lastNumber come back.
            StringBuilder sb = new StringBuilder();
            sb.Append("BEGIN NOT ATOMIC DECLARE ptTableName VARCHAR(128);");
            sb.Append("  SELECT   TableName INTO ptTableName FROM  JalsarioUserScoreTableInfo");
            sb.Append("  WHERE    UserID = @iUserID;");
            // The ? placeholders are filled in order from the USING list: the user twice for
            // source and target, the type twice for the test where -1 means any type, then the
            // first and last row numbers.
            sb.Append(" EXECUTE IMMEDIATE CONCAT('SELECT  * FROM (SELECT  *,row_number() over(order by RecordID DESC) as tempno FROM (Select  * FROM ', ptTableName, ' where (SourceUserID = ? or TargetUserID = ?) and (? = -1 or TradeType = ?)) as S ) as U where tempno between ? and ?') USING @iUserID, @iUserID, @TradeType, @TradeType, @iPageIndex, @iPageSize; END");
            // Row range for a 1-based page: pageIndex 3 with pageSize 20 gives rows 41 to 60, and
            // pageIndex 1 gives rows 1 to pageSize.
            int startNumber = (pageIndex - 1) * pageSize + 1;
            int lastNumber = pageIndex * pageSize;

            Microsoft.Practices.EnterpriseLibrary.Data.Database database = DatabaseFactory.CreateDatabase(ConfigDb);
            DbCommand dbCommand = database.GetSqlStringCommand(sb.ToString());
            //通过userId查
            database.AddInParameter(dbCommand, "@iUserId", DbType.Int32, userId);
            //类型
            database.AddInParameter(dbCommand, "TradeType", DbType.Int32, tradeType);
            //开始行数
            database.AddInParameter(dbCommand, "@iPageIndex", DbType.Int32, startNumber);
            //结束行数
            database.AddInParameter(dbCommand, "@iPageSize", DbType.Int32, lastNumber);

            // An empty list, not null, comes back when no rows match on the requested page.
            List<ObteVel.Model.Treasure.RecordInsure> list = new List<ObteVel.Model.Treasure.RecordInsure>();
            using (IDataReader dataReader = database.ExecuteReader(dbCommand))
            {
                while (dataReader.Read())
                {
                    // Every row is mapped by this class's ReaderBind, so the dynamic query must
                    // return all columns that method reads.
                    list.Add(ReaderBind(dataReader));
                }
                return list;
            }
        }


        /// <summary>
        /// 银行交易记录 领取时 TargetUserID等于自己Id
        /// </summary>
        /// <param name="userId">用户的UserID(主UserInfo的ID,  是离你下个最近的赠送领取 限时财富领取</param>
        /// <param name="tradeType">交易类型 5为领取 9为 限时财富赠送</param>
        /// <param name="pageIndex">要查的页码</param>
        /// <param name="pageSize">每页显示的行数</param>
        /// <returns>RecordInsure类的List</returns>
        public List<ObteVel.Model.Treasure.RecordInsure> GetInsureTradeRecordByReceive(int userId, int tradeType, int pageIndex, int pageSize)
        {
            // Same two-step table lookup and paging as GetInsureTradeRecord, but only rows where
            // the user is the target (the receiving side) match, so the USING list binds the user
            // ID once.
            StringBuilder sb = new StringBuilder();
            sb.Append("BEGIN NOT ATOMIC DECLARE ptTableName VARCHAR(128);");
            sb.Append("  SELECT   TableName INTO ptTableName FROM  JalsarioUserScoreTableInfo");
            sb.Append("  WHERE    UserID = @iUserID;");
            // A tradeType of -1 disables the type filter; for example, 5 keeps only type-5 rows
            // addressed to this user.
            sb.Append(" EXECUTE IMMEDIATE CONCAT('SELECT  * FROM (SELECT  *,row_number() over(order by RecordID DESC) as tempno FROM (Select  * FROM ', ptTableName, ' where TargetUserID = ? and (? = -1 or TradeType = ?)) as S ) as U where tempno between ? and ?') USING @iUserID, @TradeType, @TradeType, @iPageIndex, @iPageSize; END");
            // Same 1-based range: pageIndex 2 with pageSize 10 gives rows 11 to 20.
            int startNumber = (pageIndex - 1) * pageSize + 1;
            int lastNumber = pageIndex * pageSize;
            Microsoft.Practices.EnterpriseLibrary.Data.Database database = DatabaseFactory.CreateDatabase(ConfigDb);
            DbCommand dbCommand = database.GetSqlStringCommand(sb.ToString());
            //通过userId查
            database.AddInParameter(dbCommand, "@iUserId", DbType.Int32, userId);
            //类型
            database.AddInParameter(dbCommand, "TradeType", DbType.Int32, tradeType);
            //开始行数
            database.AddInParameter(dbCommand, "@iPageIndex", DbType.Int32, startNumber);
            //结束行数
            database.AddInParameter(dbCommand, "@iPageSize", DbType.Int32, lastNumber);

            List<ObteVel.Model.Treasure.RecordInsure> list = new List<ObteVel.Model.Treasure.RecordInsure>();
            using (IDataReader dataReader = database.ExecuteReader(dbCommand))
            {
                while (dataReader.Read())
                {
                    list.Add(ReaderBind(dataReader));
                }
                // Returned from inside the using block; the reader is still disposed as the method
                // exits.
                return list;
            }
        }
        /// <summary>
        /// 实现DataReader到实体类RecordInsure的转换
        /// </summary>
        /// <returns></returns>
        public ObteVel.Model.Treasure.RecordInsure ReaderBind(IDataReader dataReader)
        {
            // Copies one row into a new RecordInsure by column name. Each numeric column is
            // skipped when null or DBNull, leaving the model's default; otherwise its text is
            // parsed with int.Parse or long.Parse, so text that is not a plain integer throws
            // FormatException. Asking for a column the reader lacks also throws, so every column
            // read here must be in the result set.
            object obj;
            ObteVel.Model.Treasure.RecordInsure model = new ObteVel.Model.Treasure.RecordInsure();
            obj = dataReader["RecordID"];
            if (obj != null)
            {
                if (obj != DBNull.Value)
                {
                    model.RecordID = int.Parse(obj.ToString());
                }
            }
            obj = dataReader["KindID"];
            if (obj != null && obj != DBNull.Value)
            {
                model.KindID = int.Parse(obj.ToString());
            }
            obj = dataReader["ServerID"];
            if (obj != null)
            {
                if (obj != DBNull.Value)
                {
                    model.ServerID = int.Parse(obj.ToString());
                }
            }

            obj = dataReader["SourceUserID"];
            if (obj != null)
            {
                if (obj != DBNull.Value)
                {
                    model.SourceUserID = int.Parse(obj.ToString());
                }
            }

            // Gold and bank amounts are parsed as long, unlike the int IDs above.
            obj = dataReader["SourceGold"];
            if (obj != null)
            {
                if (obj != DBNull.Value)
                {
                    model.SourceGold = long.Parse(obj.ToString());
                }

            }

            obj = dataReader["SourceBank"];
            if (obj != null)
            {
                if (obj != DBNull.Value)
                {
                    model.SourceBank = long.Parse(obj.ToString());
                }
            }

            obj = dataReader["TargetUserID"];
            if (obj != null)
            {
                if (obj != DBNull.Value)
                {
                    model.TargetUserID = int.Parse(obj.ToString());
                }

            }

            obj = dataReader["TargetGold"];
            if (obj != null)
            {
                if (obj != DBNull.Value)
                {
                    model.TargetGold = long.Parse(obj.ToString());
                }

            }

            obj = dataReader["TargetBank"];
            if (obj != null)
            {
                if (obj != DBNull.Value)
                {
                    model.TargetBank = long.Parse(obj.ToString());
                }
            }

            //赠送财富
            obj = dataReader["SwapScore"];
            if (obj != null)
            {
                if (obj != DBNull.Value)
                {
                    model.SwapScore = long.Parse(obj.ToString());
                }
            }
            //手续费
            obj = dataReader["Revenue"];
            if (obj != null)
            {
                if (obj != DBNull.Value)
                {
                    model.Revenue = long.Parse(obj.ToString());
                }

            }
            obj = dataReader["IsGamePlaza"];
            if (obj != null)
            {
                if (obj != DBNull.Value)
                {
                    model.IsGamePlaza = int.Parse(obj.ToString());
                }
            }
            obj = dataReader["TradeType"];
            if (obj != null)
            {
                if (obj != DBNull.Value)
                {
                    model.TradeType = int.Parse(obj.ToString());
                }

            }
            //客户端IP
            model.ClientIP = dataReader["ClientIP"].ToString();
            //收集时间
            obj = dataReader["CollectDate"];
            // CollectDate is cast, not parsed, so the column must come back as a DateTime value or
            // the cast throws InvalidCastException.
            if (obj != null && obj != DBNull.Value)
            {
                model.CollectDate = (DateTime)obj;
            }
            //交易备注
            model.CollectNote = dataReader["CollectNote"].ToString();
            // Text columns are copied with ToString and no null check; a DBNull value becomes an
            // empty string.
            model.DestAccount = dataReader["DestAccount"].ToString();
            // A fresh model is built on each call, so callers can add each result to a list
            // without rows sharing state.
            return model;
        }
    }
}
