/*
 * Builds one Treasure GameScoreInfo model from the current row of a data reader by reading each
 * column by name and copying it onto the matching model property. Numeric and date columns are
 * skipped when they hold null or DBNull, so the model keeps its default for them. The text columns
 * are always assigned through ToString. The caller must have advanced the reader onto a row before
 * calling, and every column named here must exist in the result set.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using ObteVel.DBUtility;

namespace ObteVel.DAL.Treasure
{
    /// 数据访问类:GameScoreInfo
    public class GameScoreInfo
    {
        /// <summary>
        /// Reads columns in a fixed order but looks each one up by name, so the column order in the
        /// query does not matter.
        /// </summary>
        public ObteVel.Model.Treasure.GameScoreInfo ReaderBind(IDataReader dataReader)
        {
            ObteVel.Model.Treasure.GameScoreInfo model = new ObteVel.Model.Treasure.GameScoreInfo();
            object ojb;
            ojb = dataReader["UserID"];
            // A NULL UserID leaves the model's default value in place rather than throwing.
            if (ojb != null && ojb != DBNull.Value)
            {
                // These casts unbox, so the stored type must match exactly: a UserID held as
                // bigint or smallint throws InvalidCastException instead of converting.
                model.UserID = (int)ojb;
            }
            ojb = dataReader["Score"];
            if (ojb != null && ojb != DBNull.Value)
            {
                // Score, ControlScore, InsureScore, Revenue and Gold are unboxed as long, so their
                // columns must be bigint.
                model.Score = (long)ojb;
            }
            ojb = dataReader["ControlScore"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.ControlScore = (long)ojb;
            }
            ojb = dataReader["WinCount"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.WinCount = (int)ojb;
            }
            ojb = dataReader["LostCount"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.LostCount = (int)ojb;
            }
            ojb = dataReader["DrawCount"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.DrawCount = (int)ojb;
            }
            ojb = dataReader["FleeCount"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.FleeCount = (int)ojb;
            }
            ojb = dataReader["MasterOrder"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.MasterOrder = (int)ojb;
            }
            ojb = dataReader["MasterRight"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.MasterRight = (int)ojb;
            }
            ojb = dataReader["UserRight"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.UserRight = (int)ojb;
            }
            ojb = dataReader["LastLogonDate"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.LastLogonDate = (DateTime)ojb;
            }
            // With no DBNull check here, a NULL LastLogonIP becomes an empty string, because
            // DBNull.ToString() returns "".
            model.LastLogonIP = dataReader["LastLogonIP"].ToString();
            model.LastLogonMachine = dataReader["LastLogonMachine"].ToString();
            ojb = dataReader["AllLogonTimes"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.AllLogonTimes = (int)ojb;
            }
            ojb = dataReader["RegisterDate"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.RegisterDate = (DateTime)ojb;
            }
            model.RegisterIP = dataReader["RegisterIP"].ToString();
            model.RegisterMachine = dataReader["RegisterMachine"].ToString();
            ojb = dataReader["PlayTimeCount"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.PlayTimeCount = (int)ojb;
            }
            ojb = dataReader["OnLineTimeCount"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.OnLineTimeCount = (int)ojb;
            }
            ojb = dataReader["InsureScore"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.InsureScore = (long)ojb;
            }
            ojb = dataReader["Revenue"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.Revenue = (long)ojb;
            }
            ojb = dataReader["Gold"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.Gold = (long)ojb;
            }
            // Returns a new model on each call; the reader stays open and on the same row.
            return model;
        }
    }
}
