/*
 * Reads one row of the SystemStatusInfo table by StatusName and turns it into a model object.
 * GetModel builds a parameterized query against the default database from the Enterprise Library
 * factory and passes the first row to ReaderBind. The reader is disposed when the using block
 * ends. DataRowToModel does the same mapping for a DataRow, parsing StatusValue from text instead
 * of casting it.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Data.SqlClient;
using ObteVel.Model;
namespace ObteVel.DAL
{
	/// <summary>
    /// 数据访问类:SystemStatusInfo
	/// </summary>
    public class SystemStatusInfo
	{
		public SystemStatusInfo()
		{}
        #region  BasicMethod


        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public ObteVel.Model.SystemStatusInfo GetModel(string StatusName)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select StatusName,StatusTip,StatusString,StatusValue,StatusDescription from SystemStatusInfo ");
            strSql.Append(" where StatusName=@StatusName ");
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = database.GetSqlStringCommand(strSql.ToString());
            // StatusName is bound as a parameter rather than pasted into the SQL text.
            database.AddInParameter(dbCommand, "StatusName", DbType.String,StatusName);
            ObteVel.Model.SystemStatusInfo model = null;
            using(IDataReader dataReader = database.ExecuteReader(dbCommand))
            {
                // Only the first matching row is read, and with no match the method returns null.
                if (dataReader.Read())
                {
			        model=ReaderBind(dataReader);
                }
            }
            return model;
        }
        #endregion  BasicMethod

        #region  ExtensionMethod
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public ObteVel.Model.SystemStatusInfo DataRowToModel(DataRow row)
        {
            ObteVel.Model.SystemStatusInfo model=new ObteVel.Model.SystemStatusInfo();
            // A null row gives back a model with every property left at its default.
            if (row != null)
            {
                if(row["StatusName"]!=null)
                {
                    model.StatusName=row["StatusName"].ToString();
                }
				if(row["StatusTip"]!=null)
				{
                    model.StatusTip = row["StatusTip"].ToString();
                }
				if(row["StatusString"]!=null)
				{
					model.StatusString=row["StatusString"].ToString();
				}
				// A database null arrives as DBNull, whose ToString is empty, so it is skipped
				// like an empty string. Non-numeric text makes int.Parse throw FormatException.
				if(row["StatusValue"]!=null && row["StatusValue"].ToString()!="")
				{
					model.StatusValue=int.Parse(row["StatusValue"].ToString());
				}
				if(row["StatusDescription"]!=null)
				{
                    model.StatusDescription = row["StatusDescription"].ToString();
                }
			}
			return model;
		}


        public ObteVel.Model.SystemStatusInfo ReaderBind(IDataReader dataReader)
        {
           ObteVel.Model.SystemStatusInfo  model=new ObteVel.Model.SystemStatusInfo ();
            object ojb; 
            // A null in these columns becomes an empty string, because DBNull.ToString returns "".
            model.StatusName=dataReader["StatusName"].ToString();
            model.StatusTip = dataReader["StatusTip"].ToString();
            ojb = dataReader["StatusString"];
            if(ojb != null)
            {
                model.StatusString=dataReader["StatusString"].ToString();
            }
            ojb = dataReader["StatusValue"];
            if(ojb != null && ojb != DBNull.Value)
            {
                // The unboxing cast needs the column to come back as an int. Any other numeric
                // type throws InvalidCastException.
                model.StatusValue=(int)ojb;
            }
            model.StatusDescription = dataReader["StatusDescription"].ToString();
            return model;
        }

        #endregion  ExtensionMethod
	}
}
