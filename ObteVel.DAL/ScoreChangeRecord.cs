/*
 * Reads and writes rows of the ScoreChangeRecord table through the Enterprise Library Database
 * object, with each querying method creating its own database from the default configuration. Add
 * inserts a model and returns the generated ID. Exists and GetModel look a row up by ID, and
 * GetModel hands its open reader to ReaderBind to copy the columns into a model. DataRowToModel
 * does the same copy for a DataRow that was already loaded, and GetMaxId derives the next ID from
 * the current maximum. No state is kept between calls.
 */
using System;
using System.Data;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ObteVel.DBUtility;

namespace ObteVel.DAL
{
    /// <summary>
    /// 数据访问类:ScoreChangeRecord
    /// </summary>
    public class ScoreChangeRecord
    {
        public ScoreChangeRecord()
        { }
        #region  BasicMethod

        ///<summary>
        ///获得下一个序列值
        /// </summary>
        public int GetMaxId()
        {
            string sqlStr = "select max(ID) from ScoreChangeRecord";
            Database database = DatabaseFactory.CreateDatabase();
            object obj = database.ExecuteScalar(CommandType.Text, sqlStr);
            // The next value is computed from the table itself: a maximum ID of 41 gives 42, and
            // an empty table, where max returns NULL, gives 1.
            if (obj == null || obj == DBNull.Value)
            {
                return 1;
            }
            else
            {
                return int.Parse(obj.ToString()) + 1;
            }
        }	/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(int ID)
        {
            Database database = DatabaseFactory.CreateDatabase();
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from ScoreChangeRecord where ID=@ID");
            System.Data.Common.DbCommand dbCommand = database.GetSqlStringCommand(strSql.ToString());
            database.AddInParameter(dbCommand, "ID", DbType.Int32, ID);
            int cmdresult;
            object obj = database.ExecuteScalar(dbCommand);
            // count(1) returns the number of rows with this ID. A null or DBNull result is treated
            // as 0, so any count above zero means the record exists.
            if (object.Equals(obj, null) || object.Equals(obj, System.DBNull.Value))
            {
                cmdresult = 0;
            }
            else
            {
                cmdresult = int.Parse(obj.ToString());
            }
            if (cmdresult == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(ObteVel.Model.ScoreChangeRecord model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into ScoreChangeRecord(");
            // ID is not in the column list, so the database supplies it. The Calculated column is
            // filled from the model's Operate property, which is the same pairing the read methods
            // use to map it back.
            strSql.Append("[SrcScore],[Operator],[Target],[ChangeScore],[Calculated],[Type],[CreateTime])");
            strSql.Append(" values (");
            strSql.Append("@SrcScore,@Operator,@Target,@ChangeScore,@Calculated,@Type,@CreateTime)");
            // Running select @@IDENTITY in the same batch lets one ExecuteScalar call both insert
            // the row and return the key just generated for it.
            strSql.Append(";select @@IDENTITY");

            Database db = DatabaseFactory.CreateDatabase();


            System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(dbCommand, "SrcScore", DbType.Int32, model.SrcScore);
            db.AddInParameter(dbCommand, "Operator", DbType.Int32, model.Operator);
            db.AddInParameter(dbCommand, "Target", DbType.Int32, model.Target);
            db.AddInParameter(dbCommand, "ChangeScore", DbType.Int32, model.ChangeScore);
            db.AddInParameter(dbCommand, "Calculated", DbType.Int32, model.Operate);
            db.AddInParameter(dbCommand, "Type", DbType.Int32, model.Type);
            db.AddInParameter(dbCommand, "CreateTime", DbType.DateTime, model.CreateTime);
            object obj = db.ExecuteScalar(dbCommand);
            int i;
            // Any result that does not parse as an int yields 0, so callers can treat 0 as no ID
            // returned.
            if (int.TryParse(obj.ToString(), out i))
            {
                return i;
            }
            return 0;
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public ObteVel.Model.ScoreChangeRecord GetModel(int ID)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("select  ID,[SrcScore],[Operator],[Target],[ChangeScore],[Calculated],[Type],[CreateTime] from ScoreChangeRecord ");
            strSql.Append(" where ID=@ID");

            Database database = DatabaseFactory.CreateDatabase();
            System.Data.Common.DbCommand dbCommand = database.GetSqlStringCommand(strSql.ToString());
            database.AddInParameter(dbCommand, "ID", DbType.Int32, ID);

            // The using block disposes the reader on both paths. ReaderBind copies every value out
            // first, so the returned model does not depend on the open reader. Only the first
            // matching row is read, and no match gives null.
            using (IDataReader dataReader = database.ExecuteReader(dbCommand))
            {
                if (dataReader.Read())
                {
                    return ReaderBind(dataReader);
                }
                else
                {
                    return null;
                }
            }
        }


        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public ObteVel.Model.ScoreChangeRecord DataRowToModel(DataRow row)
        {
            ObteVel.Model.ScoreChangeRecord model = new ObteVel.Model.ScoreChangeRecord();
            // A null row yields a model with every property at its default value rather than null.
            if (row != null)
            {
                // DBNull converts to an empty string, so this test skips both missing-value cases.
                // Values are parsed from their text form, so CreateTime goes through
                // DateTime.Parse with the current culture.
                if (row["SrcScore"] != null && row["SrcScore"].ToString() != "")
                    model.SrcScore = int.Parse(row["SrcScore"].ToString());
                if (row["Operator"] != null && row["Operator"].ToString() != "")
                    model.Operator = int.Parse(row["Operator"].ToString());
                if (row["Target"] != null && row["Target"].ToString() != "")
                    model.Target = int.Parse(row["Target"].ToString());
                if (row["ID"] != null && row["ID"].ToString() != "")
                {
                    model.ID = int.Parse(row["ID"].ToString());
                }
                if (row["ChangeScore"] != null && row["ChangeScore"].ToString() != "")
                {
                    model.ChangeScore = int.Parse(row["ChangeScore"].ToString());
                }
                // The Calculated column is stored in Operate, the reverse of the mapping used by
                // Add.
                if (row["Calculated"] != null && row["Calculated"].ToString() != "")
                {
                    model.Operate = int.Parse(row["Calculated"].ToString());
                }
                if (row["Type"] != null && row["Type"].ToString() != "")
                {
                    model.Type = int.Parse(row["Type"].ToString());
                }
                if (row["CreateTime"] != null && row["CreateTime"].ToString() != "")
                {
                    model.CreateTime = DateTime.Parse(row["CreateTime"].ToString());
                }
            }
            return model;
        }
        /// <summary>
        /// 读取对象
        /// </summary>
        public ObteVel.Model.ScoreChangeRecord ReaderBind(IDataReader dataReader)
        {
            // Columns are read by name, so the reader must expose all eight columns. A DBNull
            // value leaves that property at its default.
            ObteVel.Model.ScoreChangeRecord model = new ObteVel.Model.ScoreChangeRecord();
            object ojb;
            ojb = dataReader["ID"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.ID = Convert.ToInt32(ojb);
            }
            ojb = dataReader["SrcScore"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.SrcScore = Convert.ToInt64(ojb);
            }
            ojb = dataReader["Operator"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.Operator = Convert.ToInt32(ojb);
            }
            ojb = dataReader["Target"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.Target = Convert.ToInt32(ojb);
            }
            ojb = dataReader["ChangeScore"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.ChangeScore = Convert.ToInt64(ojb);
            }
            ojb = dataReader["Calculated"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.Operate = Convert.ToInt32(ojb);
            }
            ojb = dataReader["Type"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.Type = Convert.ToInt32(ojb);
            }
            ojb = dataReader["CreateTime"];
            if (ojb != null && ojb != DBNull.Value)
            {
                // Unlike the other columns, this is a direct cast, so the column must come back as
                // a DateTime value.
                model.CreateTime = (DateTime)ojb;
            }
            return model;
        }

        #endregion  BasicMethod

    }
}
