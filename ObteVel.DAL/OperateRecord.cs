/*
 * Reads and writes rows of the OperateRecord table through Enterprise Library's Database
 * abstraction, mapping them to and from the ObteVel.Model.OperateRecord entity. Each method
 * creates its own default Database from DatabaseFactory and builds a parameterised command, so no
 * connection or state is kept on the instance between calls. Add, Update and Delete report success
 * as a bool. GetModel passes a reader row to ReaderBind, and DataRowToModel does a similar mapping
 * for DataRow input. Paged listing is left to a stored procedure, and its DataSet is returned
 * unchanged.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ObteVel.Model;
namespace ObteVel.DAL
{
    /// <summary>
    /// 数据访问类:OperateRecord
    /// </summary>
    public class OperateRecord
    {
        public OperateRecord()
        { }
        #region  BasicMethod

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(ObteVel.Model.OperateRecord model)
        {
            StringBuilder strSql=new StringBuilder();
            Database dataBase = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand;
            object obj;
                strSql.Append("insert into OperateRecord(");
                strSql.Append("userId,operateType,operateContent,operateIp,beOperatePerson,operateTime)");
                strSql.Append(" values (");
                strSql.Append("@userId,@operateType,@operateContent,@operateIp,@beOperatePerson,@operateTime)");
                // Appending select @@IDENTITY makes the batch return the identity value generated
                // by the insert, which ExecuteScalar below reads as the first column of the first
                // row.
                strSql.Append(";select @@IDENTITY");
                dbCommand = dataBase.GetSqlStringCommand(strSql.ToString());
             
                dataBase.AddInParameter(dbCommand, "@userId", DbType.Int32,model.userId);
                dataBase.AddInParameter(dbCommand, "@operateType", DbType.String,model.operateType);
                dataBase.AddInParameter(dbCommand, "@operateContent", DbType.String, model.operateContent);
                // The IP is sent as AnsiString (non-Unicode), while the other text fields use
                // String (Unicode).
                dataBase.AddInParameter(dbCommand, "@operateIp", DbType.AnsiString, model.operateIp);
                dataBase.AddInParameter(dbCommand, "@beOperatePerson", DbType.String, model.beOperatePerson);
                dataBase.AddInParameter(dbCommand, "@operateTime", DbType.DateTime, model.operateTime);
                obj = dataBase.ExecuteScalar(dbCommand);
                // Success depends on the returned identity parsing as an int; for example, "17"
                // gives true. The parsed value is then discarded, so the caller never learns the
                // new operateRId.
                if (!int.TryParse(obj.ToString(), out int result))
                {
                    return false;
                }
                return true;
           
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(ObteVel.Model.OperateRecord model)
        {
            StringBuilder strSql=new StringBuilder();
           Database dataBase=DatabaseFactory.CreateDatabase();
            DbCommand dbCommand;
            // Every column except the key is overwritten with the model's values, so fields left
            // unset on the model replace the stored ones with their defaults.
            strSql.Append("update OperateRecord set ");
                strSql.Append("userId=@userId,");
                strSql.Append("operateType=@operateType,");
                strSql.Append("operateContent=@operateContent,");
                strSql.Append("operateIp=@operateIp,");
                strSql.Append("beOperatePerson=@beOperatePerson,");
                strSql.Append("operateTime=@operateTime");
                strSql.Append(" where operateRId=@operateRId");
                dbCommand = dataBase.GetSqlStringCommand(strSql.ToString());
             
                dataBase.AddInParameter(dbCommand, "@userId", DbType.Int32,model.userId);
                dataBase.AddInParameter(dbCommand, "@operateType", DbType.String,model.operateType);
                dataBase.AddInParameter(dbCommand, "@operateContent", DbType.String,model.operateContent);
                dataBase.AddInParameter(dbCommand, "@operateIp", DbType.AnsiString,model.operateIp);
                dataBase.AddInParameter(dbCommand, "@beOperatePerson", DbType.String,model.beOperatePerson);
                dataBase.AddInParameter(dbCommand, "@operateTime", DbType.DateTime,model.operateTime);
                dataBase.AddInParameter(dbCommand, "@operateRId", DbType.Int32, model.operateRId);
                int count = dataBase.ExecuteNonQuery(dbCommand);
                // count is the number of rows affected. Zero means no row had model.operateRId,
                // which gives false rather than an exception.
                if (count > 0)
                {
                    return true;
                }
            	return false;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(int operateRId)
        {
            StringBuilder strSql=new StringBuilder();
            strSql.Append("delete from OperateRecord ");
            strSql.Append(" where operateRId=@operateRId");
            Database dataBase= DatabaseFactory.CreateDatabase();
            DbCommand dbCommand=dataBase.GetSqlStringCommand(strSql.ToString());
            dataBase.AddInParameter(dbCommand, "@operateRId", DbType.Int32, operateRId);
            int rows = dataBase.ExecuteNonQuery(dbCommand);
            // Deleting an id that does not exist affects zero rows and returns false.
            if (rows > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
            
        }


        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public ObteVel.Model.OperateRecord GetModel(int operateRId)
        {
            StringBuilder strSql=new StringBuilder();
            strSql.Append("select userId,operateType,operateContent,operateIp,beOperatePerson,operateTime from OperateRecord ");
            strSql.Append(" where operateRId=@operateRId limit 1");
             Database dataBase= DatabaseFactory.CreateDatabase();
            DbCommand dbCommand=dataBase.GetSqlStringCommand(strSql.ToString());
            dataBase.AddInParameter(dbCommand, "@operateRId", DbType.Int32, operateRId);
            // model stays null when the reader yields no row, so callers must check for null.
            ObteVel.Model.OperateRecord model = null;
            // The using block disposes the reader once the row is bound, before model is returned.
            using (IDataReader dataReader = dataBase.ExecuteReader(dbCommand))
            {
                // Only the first row is read, and ReaderBind maps it by column name.
                if (dataReader.Read())
                {
                    model = ReaderBind(dataReader);
                }
            }
            return model;
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public ObteVel.Model.OperateRecord DataRowToModel(DataRow row)
        {
            // A null row gives a model with default values rather than null.
            ObteVel.Model.OperateRecord model=new ObteVel.Model.OperateRecord();
            if (row != null)
            {
                // A DBNull cell turns into an empty string through ToString, so this check skips
                // null userId values instead of letting int.Parse throw. For example, a cell
                // holding 42 becomes "42" and then 42.
                if(row["userId"]!=null && row["userId"].ToString()!="")
                {
                model.userId=int.Parse(row["userId"].ToString());
                }
                // For the text columns, a DBNull cell is stored as an empty string rather than
                // null.
                if (row["operateType"] != null)
                {
                    model.operateType = row["operateType"].ToString();
                }
                if (row["operateContent"] != null)
                {
                    model.operateContent = row["operateContent"].ToString();
                }
                if (row["operateIp"] != null)
                {
                    model.operateIp = row["operateIp"].ToString();
                }
                if (row["beOperatePerson"] != null)
                {
                    model.beOperatePerson = row["beOperatePerson"].ToString();
                }
                if(row["operateTime"]!=null && row["operateTime"].ToString()!="")
                {
                    // DateTime.Parse reads the cell's string form, so the round trip relies on the
                    // current culture's date format.
                    model.operateTime = DateTime.Parse(row["operateTime"].ToString());
                }
            }
            return model;
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetListByPage(int proxyId, string startTime, string endTime, string operateType, int startIndex, int endIndex,int doCount)
        {
            var dataBase = DatabaseFactory.CreateDatabase();
                // Filtering and paging are done inside the stored procedure; this method only
                // forwards the arguments and returns the resulting DataSet.
                var dbCommand = dataBase.GetStoredProcCommand("Proc_GetDataByPage_OperateRecord");
                dataBase.AddInParameter(dbCommand, "@proxyId", DbType.Int32, proxyId);
                // startTime and endTime arrive as strings but are declared DbType.DateTime, so
                // they must be in a form convertible to a date when the command runs.
                dataBase.AddInParameter(dbCommand, "@startTime", DbType.DateTime, startTime);
                dataBase.AddInParameter(dbCommand, "@endTime", DbType.DateTime, endTime);
                dataBase.AddInParameter(dbCommand, "@operateType", DbType.AnsiString, operateType);
                // startIndex and endIndex go to @start and @end; how those bounds are applied is
                // decided by the procedure.
                dataBase.AddInParameter(dbCommand, "@start", DbType.Int32, startIndex);
                dataBase.AddInParameter(dbCommand, "@end", DbType.Int32, endIndex);
                dataBase.AddInParameter(dbCommand, "@docount", DbType.Int32, doCount);
                return dataBase.ExecuteDataSet(dbCommand);
           
        }

        #endregion  BasicMethod
        #region  ExtensionMethod
        /// <summary>
        /// 根据DataReader填充实体
        /// </summary>
        /// <param name="dataReader"></param>
        /// <returns></returns>
        public ObteVel.Model.OperateRecord ReaderBind(IDataReader dataReader)
        {
            // Columns are read by name, so the reader must expose userId, operateType,
            // operateContent, operateIp, beOperatePerson and operateTime, as the select in
            // GetModel does.
            ObteVel.Model.OperateRecord model=new ObteVel.Model.OperateRecord();
            object ojb; 
            ojb = dataReader["userId"];
            // A DBNull userId leaves the model's default value in place.
            if(ojb != null && ojb != DBNull.Value)
            {
                model.userId=Convert.ToInt32(ojb);
            }
            // The text columns use ToString, so DBNull becomes an empty string rather than null.
            model.operateType = dataReader["operateType"].ToString();
            model.operateContent=dataReader["operateContent"].ToString();
            model.operateIp=dataReader["operateIp"].ToString();
            model.beOperatePerson=dataReader["beOperatePerson"].ToString();
            ojb = dataReader["operateTime"];
            if(ojb != null && ojb != DBNull.Value)
            {
                // The direct cast requires the provider to return a DateTime; a non-null value of
                // any other type would throw InvalidCastException.
                model.operateTime=(DateTime)ojb;
            }
            return model;
        }

        #endregion  ExtensionMethod
    }
}
