/*
 * Reads and writes operator records through the Enterprise Library Database abstraction, mostly
 * through stored procedures and a few inline parameterized SQL queries. Each method creates its
 * own Database from the default configuration, builds one command, runs it and maps the result, so
 * no state is kept between calls and calls can come in any order. DataSet rows go through
 * DataRowToModel, which parses values from their string form. Open readers go through ReaderBind
 * or ReaderBindToOperator, whose direct casts need the column types to match exactly. Login
 * returns a combined proxy-and-operator view plus a status code taken from the procedure's return
 * value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ObteVel.Model;
namespace ObteVel.DAL
{
	/// <summary>
	/// 数据访问类:Operator
	/// </summary>
	public class Operator
	{
		public Operator()
		{}
		#region  BasicMethod
		/// <summary>
		/// 得到最大ID
		/// </summary>
		public int GetMaxId()
		{
			// The CASE turns the NULL that MAX gives on an empty table into 0. An empty table
			// yields 0, and a table whose highest OperatorId is 57 yields 57.
			string sqlCommand = "select case when max([OperatorId]) IS NULL then 0 else max([OperatorId]) end  from [Operator]";
            Database database = DatabaseFactory.CreateDatabase();
            object value = database.ExecuteScalar(CommandType.Text, sqlCommand);
            // Because the query already maps NULL to 0, a normal run returns through this branch.
            // The fallback of 1 below is used only when the scalar comes back null or DBNull.
            if (value != null && value != DBNull.Value)
            {
                // Parsing the string form accepts whatever integer type the provider boxes the MAX
                // result as.
                return int.Parse(value.ToString());
            }
			return 1;
		}
		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int Add(ObteVel.Model.Operator model, string IP)
		{
            Database database = null;
            DbCommand cmd = null;
            database = DatabaseFactory.CreateDatabase();
            cmd = database.GetStoredProcCommand("OperatorAdd");
            // OperatorId is an output parameter that OperatorAdd fills with the new key. The
            // model's own OperatorId is not sent.
            database.AddOutParameter(cmd, "@OperatorId", DbType.Int32, model.ProxyId);
            database.AddInParameter(cmd, "@ProxyId", DbType.Int32, model.ProxyId);
            database.AddInParameter(cmd, "@Account", DbType.String, model.Account);
            database.AddInParameter(cmd, "@Password", DbType.String, model.Password);
            database.AddInParameter(cmd, "@OperatePassword", DbType.String, model.OperatePassword);
            database.AddInParameter(cmd, "@QQ", DbType.String, model.QQ);
            database.AddInParameter(cmd, "@WeChat", DbType.String, model.WeChat);
            database.AddInParameter(cmd, "@RegDate", DbType.DateTime, model.RegDate);
            database.AddInParameter(cmd, "@Authority", DbType.String, model.Authority);
            database.AddInParameter(cmd, "@IsEnabled", DbType.Boolean, model.IsEnabled);
            database.AddInParameter(cmd, "@QuotaScore", DbType.Int64, model.QuotaScore);
            // The caller's IP goes to the procedure as a separate argument. It is not part of the
            // model.
            database.AddInParameter(cmd, "@IP", DbType.String, IP);
            database.ExecuteNonQuery(cmd);
            // The output value can only be read after ExecuteNonQuery has completed. The direct
            // cast to int throws InvalidCastException if the procedure leaves the parameter as
            // DBNull.
            return (int)database.GetParameterValue(cmd, "OperatorId");
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public int Update(ObteVel.Model.Operator model, string IP)
		{
            Database database = null;
            DbCommand cmd = null;
            database = DatabaseFactory.CreateDatabase();
            cmd = database.GetStoredProcCommand("OperatorUpdate");
            database.AddInParameter(cmd, "OperatorId", DbType.Int32, model.OperatorId);
            database.AddInParameter(cmd, "@ProxyId", DbType.Int32, model.ProxyId);
            database.AddInParameter(cmd, "@Account", DbType.String, model.Account);
            database.AddInParameter(cmd, "@Password", DbType.String, model.Password);
            database.AddInParameter(cmd, "@OperatePassword", DbType.String, model.OperatePassword);
            database.AddInParameter(cmd, "@QQ", DbType.String, model.QQ);
            database.AddInParameter(cmd, "@WeChat", DbType.String, model.WeChat);
            database.AddInParameter(cmd, "@RegDate", DbType.DateTime, model.RegDate);
            database.AddInParameter(cmd, "@Authority", DbType.String, model.Authority);
            database.AddInParameter(cmd, "@IsEnabled", DbType.Boolean, model.IsEnabled);
            database.AddInParameter(cmd, "@QuotaScore", DbType.Int64, model.QuotaScore);
            // RValue receives the procedure's RETURN value, which becomes this method's result. No
            // row count is involved.
            database.AddParameter(cmd, "RValue", DbType.Int16, 8, ParameterDirection.ReturnValue, true, 0, 0, string.Empty, DataRowVersion.Default, 0);

            database.AddInParameter(cmd, "@IP", DbType.String, IP);
            database.ExecuteNonQuery(cmd);
            // The value goes through ToString and Convert.ToInt32, so whatever small integer the
            // procedure returns comes back as an int. For example, RETURN 3 gives 3.
            return Convert.ToInt32(database.GetParameterValue(cmd, "RValue").ToString());
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public bool Delete(int OperatorId)
		{
            Database database = null;
            DbCommand cmd = null;
            int result = 0;
            database = DatabaseFactory.CreateDatabase();
            cmd = database.GetStoredProcCommand("OperatorDelete");
            database.AddInParameter(cmd, "@OperatorId", DbType.Int32, OperatorId);
            // ExecuteNonQuery reports the affected-row count the server sends back.
            result = database.ExecuteNonQuery(cmd);
            // Only a positive count counts as success. A count of 0 or -1, which is reported when
            // no count comes back, yields false.
            if (result > 0)
            {
                return true;
            }
            return false;
		}


		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public ObteVel.Model.Operator GetModel(int OperatorId)
		{

            Database database = null;
            DbCommand cmd = null;
            ObteVel.Model.Operator model = null;
            IDataReader rdr = null;
            database = DatabaseFactory.CreateDatabase();
            cmd = database.GetStoredProcCommand("OperatorGetModel");
            database.AddInParameter(cmd, "@OperatorId", DbType.Int32, OperatorId);
            // The reader keeps the connection open until it is disposed. The finally block below
            // releases it even if ReaderBind throws.
            rdr = database.ExecuteReader(cmd);
            try
            {
                // Only the first row is bound. When no row matches, the method returns null rather
                // than an empty model.
                if (rdr.Read())
                {
                    model = ReaderBind(rdr);
                }
            }
            finally
            {
                if (rdr != null)
                {
                    rdr.Dispose();
                }
            }
            return model;
		}

		/// <summary>
		/// 得到内部操作员列表
		/// </summary>
		public List<ObteVel.Model.Operator> GetModelList(int ProxyId)
		{
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand cmd = database.GetStoredProcCommand("OperatorProxyList");
            database.AddInParameter(cmd, "@ProxyId", DbType.Int32, ProxyId);
            List<ObteVel.Model.Operator> operators = null;
            // The using block disposes the DataSet once the rows have been copied into models, so
            // the caller gets plain objects.
            using (DataSet ds = database.ExecuteDataSet(cmd))
            {
                if (ds != null)
                    operators = new List<ObteVel.Model.Operator>();


                // Only the first result table of OperatorProxyList is read. Any other tables it
                // returns are ignored.
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    operators.Add(DataRowToModel(row));
                }
            }
			return operators;

		}

		/// <summary>
		/// 转换实体
		/// </summary>
		public ObteVel.Model.Operator DataRowToModel(DataRow row)
		{
            // Always returns a new model. A null row gives a model that keeps its default values.
            ObteVel.Model.Operator model = new ObteVel.Model.Operator();
            if (row != null)
            {
                // DBNull.ToString() is an empty string, so the != "" test skips NULL columns as
                // well as empty ones before int.Parse runs.
                if (row["OperatorId"] != null && row["OperatorId"].ToString() != "")
                {
                    model.OperatorId = int.Parse(row["OperatorId"].ToString());
                }
                if (row["ProxyId"] != null && row["ProxyId"].ToString() != "")
                {
                    model.ProxyId = int.Parse(row["ProxyId"].ToString());
                }
                // For string columns only the null check applies, so a NULL column becomes an
                // empty string rather than staying null.
                if (row["Account"] != null)
                {
                    model.Account = row["Account"].ToString();
                }
                if (row["Password"] != null)
                {
                    model.Password = row["Password"].ToString();
                }
                if (row["OperatePassword"] != null)
                {
                    model.OperatePassword = row["OperatePassword"].ToString();
                }
                if (row["QQ"] != null)
                {
                    model.QQ = row["QQ"].ToString();
                }
                if (row["WeChat"] != null)
                {
                    model.WeChat = row["WeChat"].ToString();
                }
                if (row["RegDate"] != null && row["RegDate"].ToString() != "")
                {
                    // DateTime.Parse reads the value back from its string form, which depends on
                    // the current culture's date format.
                    model.RegDate = DateTime.Parse(row["RegDate"].ToString());
                }
                if (row["Authority"] != null)
                {
                    model.Authority = row["Authority"].ToString();
                }
                if (row["IsEnabled"] != null && row["IsEnabled"].ToString() != "")
                {
                    // A bit column converts to "True" or "False", so lowercasing lets both "true"
                    // and a numeric "1" count as enabled. Any other non-empty value, such as "0",
                    // sets false.
                    if ((row["IsEnabled"].ToString().ToLower() == "1") || (row["IsEnabled"].ToString().ToLower() == "true"))
                    {
                        model.IsEnabled = true;
                    }
                    else
                    {
                        model.IsEnabled = false;
                    }
                }
                if (row["QuotaScore"] != null && row["QuotaScore"].ToString() != "")
                {
                    // Unlike the other fields this is a direct unbox, so the column must hold a
                    // boxed long, as a bigint does. An int value throws InvalidCastException.
                    model.QuotaScore = (long)row["QuotaScore"];
                }
            }
            return model;
		}
		/// <summary>
		/// 绑定实体对象
		/// </summary>
		public ObteVel.Model.Operator ReaderBind(IDataReader dataReader)
		{
			// Used on a reader that is already positioned on a row. Each value is cast directly,
			// so a column whose type differs from the model property throws instead of converting.
			ObteVel.Model.Operator model=new ObteVel.Model.Operator();
			object ojb; 
			ojb = dataReader["OperatorId"];
			if(ojb != null && ojb != DBNull.Value)
			{
				model.OperatorId=(int)ojb;
			}
			ojb = dataReader["ProxyId"];
			if(ojb != null && ojb != DBNull.Value)
			{
				model.ProxyId=(int)ojb;
			}
			// String columns use ToString without a NULL check, so NULL becomes an empty string. A
			// missing column throws from the indexer.
			model.Account=dataReader["Account"].ToString();
			model.Password=dataReader["Password"].ToString();
			model.OperatePassword=dataReader["OperatePassword"].ToString();
			model.QQ=dataReader["QQ"].ToString();
			model.WeChat=dataReader["WeChat"].ToString();
			ojb = dataReader["RegDate"];
			if(ojb != null && ojb != DBNull.Value)
			{
				model.RegDate=(DateTime)ojb;
			}
			model.Authority=dataReader["Authority"].ToString();
			ojb = dataReader["IsEnabled"];
			if(ojb != null && ojb != DBNull.Value)
			{
				model.IsEnabled=(bool)ojb;
			}
			ojb = dataReader["QuotaScore"];
			if(ojb != null && ojb != DBNull.Value)
			{
				model.QuotaScore=(long)ojb;
			}
			return model;
		}

		/// <summary>
		/// Builds one ProxyOperator from a single row that holds both proxy columns and operator
		/// columns. The proxy part mostly uses Convert so that different numeric column types are
		/// accepted, while the operator part and the flags use direct casts.
		/// </summary>
		public ProxyOperator ReaderBindToOperator(IDataReader dataReader)
		{
			ProxyOperator model=new ProxyOperator();
			object ojb; 

			#region ProxyInfo
			ojb = dataReader["ParentID"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.ProxyID = Convert.ToInt32(ojb);
            }
			ojb = dataReader["BelongsAgent"];
			if(ojb != null && ojb != DBNull.Value)
			{
				model.belongsAgent=System.Convert.ToInt32(ojb);
			}
			model.account=dataReader["account"].ToString();
			model.password=dataReader["password"].ToString();
			// Column names do not always match the fields they fill. BankID goes into
			// BankPassword, UserName into name, and TotalProxyIncomeScore into score.
			model.BankPassword=dataReader["BankID"].ToString();
			model.name=dataReader["UserName"].ToString();
			model.phone=dataReader["Phone"].ToString();
			model.qq=dataReader["QQ"].ToString();
			ojb = dataReader["ProxyLevel"];
			if(ojb != null && ojb != DBNull.Value)
			{
				model.ProxyLevel=Convert.ToInt32(ojb);
			}
			ojb = dataReader["TotalProxyIncomeScore"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.score = Convert.ToInt64(ojb);
            }
			ojb = dataReader["AssignProportion"];
			if(ojb != null && ojb != DBNull.Value)
			{
				model.assignProportion=System.Convert.ToInt32(ojb);
			}
			ojb = dataReader["AllowTax"];
			if(ojb != null && ojb != DBNull.Value)
			{
				// AllowTax is stored in allTax and TaxProportion in tmpTax, both widened to long
				// by Convert.ToInt64.
				model.allTax=System.Convert.ToInt64(ojb);
			}
			ojb = dataReader["TaxProportion"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.tmpTax = Convert.ToInt64(ojb);
            }
			ojb = dataReader["TotalUpScore"];
			if(ojb != null && ojb != DBNull.Value)
			{
				model.totalUpScore=System.Convert.ToInt64(ojb);
			}
			ojb = dataReader["AccountMembers"];
			if(ojb != null && ojb != DBNull.Value)
			{
				// The AccountMembers column is what fills totalDownScore.
				model.totalDownScore=System.Convert.ToInt64(ojb);
			}
            ojb = dataReader["freezeState"];
			if(ojb != null && ojb != DBNull.Value)
			{
				// freezeState, IsOnline and Authority are unboxed straight to bool, so these
				// columns must come back as bit values.
				model.freezeState=(bool)ojb;
			}
			ojb = dataReader["RegisterDate"];
			if(ojb != null && ojb != DBNull.Value)
			{
				model.registerDate=(DateTime)ojb;
			}
			ojb = dataReader["IsOnline"];
			if(ojb != null && ojb != DBNull.Value)
			{
				model.isOnLine=(bool)ojb;
			}
			ojb = dataReader["Authority"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.authority = (bool)ojb;
            }
			ojb = dataReader["Members"];
			if(ojb != null && ojb != DBNull.Value)
			{
				model.members=System.Convert.ToInt32(ojb);
			}
			ojb = dataReader["ActiveMembers"];
			if(ojb != null && ojb != DBNull.Value)
			{
				model.activeMembers=System.Convert.ToInt32(ojb);
			}
			#endregion ProxyInfo
			// The operator columns follow. Account and Password here fill different properties
			// from the lower-case account and password read above.
			ojb = dataReader["OperatorId"];
			if(ojb != null && ojb != DBNull.Value)
			{
				model.OperatorId=(int)ojb;
			}
			model.Account=dataReader["Account"].ToString();
			model.Password=dataReader["Password"].ToString();
            model.OPassword = dataReader["OperatePassword"].ToString();
			ojb = dataReader["IsEnabled"];
			if(ojb != null && ojb != DBNull.Value)
			{
				model.IsEnabled=(bool)ojb;
			}
			ojb = dataReader["QuotaScore"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.QuotaScore = Convert.ToInt64(ojb);
            }
			return model;
		}


        /// <param name="result">  1  账号禁用    2   账号或密码错误  3   登录成功  4IP禁用  8   系统维护中</param>
        public ProxyOperator ProxyOperatorLogin(string username, string password, string ip, out int result)
        {
            Database database = null;
            DbCommand cmd = null;
            ProxyOperator model = null;
            IDataReader rdr = null;
            database = DatabaseFactory.CreateDatabase();
            cmd = database.GetStoredProcCommand("ProxyOperatorLogin");
            database.AddInParameter(cmd, "@username", DbType.String, username);
            database.AddInParameter(cmd, "@password", DbType.String, password);
            database.AddInParameter(cmd, "@ip", DbType.String, ip);
            // RValue holds the procedure's RETURN status, which becomes the out parameter result.
            database.AddParameter(cmd, "RValue", DbType.Int32, 8, ParameterDirection.ReturnValue, true, 0, 0, string.Empty, DataRowVersion.Default, 0);
            rdr = database.ExecuteReader(cmd);

            try
            {
                if (rdr.Read())
                {
                    // A fresh Operator instance is used to call the binder. The binder keeps no
                    // state, so the result is the same as calling it on this instance.
                    model = new Operator().ReaderBindToOperator(rdr);
                }
            }
            finally
            {
                // The reader has to be disposed before the return value is read, because ADO.NET
                // only fills RETURN and output parameters after the reader is closed.
                if (rdr != null)
                {
                    rdr.Dispose();
                }
            }
            // result is set even when no row was read, so the caller can tell failures apart while
            // model stays null.
            result = Convert.ToInt32(database.GetParameterValue(cmd, "RValue").ToString());
            return model;
        }
		#endregion  BasicMethod

		/// <summary>
		/// 得到代理下的操作员列表
		/// </summary>
		/// <param name="ProxyId">代理ID</param>
		public List<ObteVel.Model.Operator> GetOperatorList(int ProxyId)
		{
            Database database = DatabaseFactory.CreateDatabase();
            // Unlike GetModelList this uses inline SQL with a bound @ProxyId parameter instead of
            // a stored procedure. Every column is selected, because DataRowToModel reads each
            // operator column by name and throws if one is absent.
            DbCommand cmd = database.GetSqlStringCommand("select * from [Operator] where [ProxyId]=@ProxyId");
            database.AddInParameter(cmd, "@ProxyId", DbType.Int32, ProxyId);
            // The list is created before the query runs, so a proxy with no operators gives an
            // empty list, never null.
            List<ObteVel.Model.Operator> operators = new List<ObteVel.Model.Operator>();
            using (DataSet ds = database.ExecuteDataSet(cmd))
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    operators.Add(DataRowToModel(row));
                }
            }
            return operators;
		}

		/// <summary>
		/// 得到代理下指定ID的操作员（列表，最多一条）
		/// </summary>
		/// <param name="ProxyId">代理ID</param>
		/// <param name="OperatorId">操作员ID</param>
		public List<ObteVel.Model.Operator> GetOperatorList(int ProxyId, int OperatorId)
		{
            Database database = DatabaseFactory.CreateDatabase();
            // Both filters are bound parameters. If OperatorId is unique the list holds zero or
            // one element, and zero means the operator is missing or belongs to another proxy.
            DbCommand cmd = database.GetSqlStringCommand("select * from [Operator] where [ProxyId]=@ProxyId and [OperatorId]=@OperatorId");
            database.AddInParameter(cmd, "@ProxyId", DbType.Int32, ProxyId);
            database.AddInParameter(cmd, "@OperatorId", DbType.Int32, OperatorId);
            List<ObteVel.Model.Operator> operators = new List<ObteVel.Model.Operator>();
            using (DataSet ds = database.ExecuteDataSet(cmd))
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    operators.Add(DataRowToModel(row));
                }
            }
            return operators;
		}

		/// <summary>
		/// 得到反馈列表
		/// </summary>
		/// <param name="State">反馈状态，只返回该状态的反馈；1 先关闭所有未处理（0）的反馈</param>
		public DataSet Getfankui(int State)
		{
            Database database = DatabaseFactory.CreateDatabase();
            // For State 1, a statement that marks every State 0 row as 1 is prepended to the
            // batch. The SELECT that follows then returns those rows along with the ones already
            // closed. For any other state only the SELECT runs, and nothing is changed.
            DbCommand cmd = database.GetSqlStringCommand((State == 1 ? "update [fankui] set [State]=1 where [State]=0;" : "") + "select * from [fankui] where [State]=@State");
            database.AddInParameter(cmd, "@State", DbType.Int32, State);
            // The DataSet is returned undisposed, so the caller owns it.
            return database.ExecuteDataSet(cmd);
		}
	}
}
