/*
 * Admin tool, limited to proxy ID 1, for looking up one proxy's switches and changing them. A
 * lookup by ID (Button1) or by the text as given (Button5) loads several flags into the
 * checkboxes. It also saves the found proxy ID in view state. Button2, Button3 and Button4 each
 * write one group of flags for that saved ID. They then re-read the record so the checkboxes show
 * what was stored. Label7 reports whether the last operation found a record or failed.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ObteVel.BLL;
using ObteVel.Common;
using ObteVel.ProxyWeb.Public;
using System.Data;

namespace ObteVel.ProxyWeb.SysRoot
{
    public partial class shouquan : AdminBase
    {
        public static int m_id;
        private ProxyInfo bllProxy = new ProxyInfo();

        /// <summary>
        /// Kept in ViewState so the proxy found by a lookup survives the postbacks of the save
        /// buttons. It reads 0 until a lookup succeeds.
        /// </summary>
        private int SelectedProxyId
        {
            get
            {
                object value = ViewState["m_id"];
                return value == null ? 0 : (int)value;
            }
            set { ViewState["m_id"] = value; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Any proxy other than ID 1 is redirected to the login page. Redirect ends the
            // response, so no handler runs afterwards.
            int ProxyID = Proxy.ProxyID;
            if (ProxyID != 1)
            {
                Response.Redirect("/Login.aspx");
            }
        }

        /// <summary>
        /// Looks up by numeric ID. The text must parse as an int; otherwise int.Parse throws and
        /// the catch shows the error label.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            try
            {
                DataSet ds = bllProxy.GetProxyAuthorization(int.Parse(TextBox1.Text));
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // The refresh expects at least three rows. Row 0 supplies ProxyID, kz,
                    // Authority and freezeState, and rows 1 and 2 supply m_bool for the second and
                    // third checkboxes. With fewer rows the indexer throws and the catch runs.
                    DataRow dr = ds.Tables[0].Rows[0];
                    DataRow dr1 = ds.Tables[0].Rows[1];
                    DataRow dr2 = ds.Tables[0].Rows[2];
                    SelectedProxyId = int.Parse(dr["ProxyID"].ToString());
                    CheckBox1.Checked = dr["kz"].ToString() == "1";
                    CheckBox2.Checked = dr1["m_bool"].ToString() == "1";
                    CheckBox3.Checked = dr2["m_bool"].ToString() == "1";
                    // Authority and freezeState are compared with "True", the ToString form of a
                    // boolean; kz and m_bool are compared with "1".
                    CheckBox4.Checked = dr["Authority"].ToString() == "True";
                    CheckBox5.Checked = dr["freezeState"].ToString() == "True";
                    Label7.Text = "有效 查询";
                }
                else
                {
                    Label7.Text = "无效";
                }
            }
            catch
            {
                Label7.Text = "有错误---无效";
            }
        }

        /// <summary>
        /// Same refresh as Button1, but the text is passed to the string overload as typed.
        /// </summary>
        protected void Button5_Click(object sender, EventArgs e)
        {
            try
            {
                DataSet ds = bllProxy.GetProxyAuthorization(TextBox1.Text);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    DataRow dr = ds.Tables[0].Rows[0];
                    DataRow dr1 = ds.Tables[0].Rows[1];
                    DataRow dr2 = ds.Tables[0].Rows[2];
                    SelectedProxyId = int.Parse(dr["ProxyID"].ToString());
                    CheckBox1.Checked = dr["kz"].ToString() == "1";
                    CheckBox2.Checked = dr1["m_bool"].ToString() == "1";
                    CheckBox3.Checked = dr2["m_bool"].ToString() == "1";
                    CheckBox4.Checked = dr["Authority"].ToString() == "True";
                    CheckBox5.Checked = dr["freezeState"].ToString() == "True";
                    Label7.Text = "有效 查询";
                }
                else
                {
                    Label7.Text = "无效";
                }
            }
            catch
            {
                Label7.Text = "错误无效";
            }

        }
        /// <summary>
        /// Writes the first three checkboxes as 1 or 0 for the saved proxy, then re-reads the
        /// record. If no lookup has succeeded, the saved ID is 0.
        /// </summary>
        protected void Button2_Click(object sender, EventArgs e)
        {
            try
            {
                bllProxy.SetProxySwitches(CheckBox1.Checked ? 1 : 0, CheckBox2.Checked ? 1 : 0, CheckBox3.Checked ? 1 : 0, SelectedProxyId);
                
                DataSet ds = bllProxy.GetProxyAuthorization(SelectedProxyId);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    DataRow dr = ds.Tables[0].Rows[0];
                    DataRow dr1 = ds.Tables[0].Rows[1];
                    DataRow dr2 = ds.Tables[0].Rows[2];
                    SelectedProxyId = int.Parse(dr["ProxyID"].ToString());
                    CheckBox1.Checked = dr["kz"].ToString() == "1";
                    CheckBox2.Checked = dr1["m_bool"].ToString() == "1";
                    CheckBox3.Checked = dr2["m_bool"].ToString() == "1";
                    CheckBox4.Checked = dr["Authority"].ToString() == "True";
                    CheckBox5.Checked = dr["freezeState"].ToString() == "True";
                    Label7.Text = "有效 查询";
                }
                else
                {
                    Label7.Text = "无效";
                }
            }
            catch
            {
                Label7.Text = "错误无效";
            }

        }
        /// <summary>
        /// Writes only the freeze flag, then refreshes every checkbox from the stored record.
        /// </summary>
        protected void Button3_Click(object sender, EventArgs e)
        {
            try
            {
                bllProxy.SetProxyFreezeState(SelectedProxyId,CheckBox5.Checked ? 1 : 0);
                DataSet ds = bllProxy.GetProxyAuthorization(SelectedProxyId);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    DataRow dr = ds.Tables[0].Rows[0];
                    DataRow dr1 = ds.Tables[0].Rows[1];
                    DataRow dr2 = ds.Tables[0].Rows[2];
                    SelectedProxyId = int.Parse(dr["ProxyID"].ToString());
                    CheckBox1.Checked = dr["kz"].ToString() == "1";
                    CheckBox2.Checked = dr1["m_bool"].ToString() == "1";
                    CheckBox3.Checked = dr2["m_bool"].ToString() == "1";
                    CheckBox4.Checked = dr["Authority"].ToString() == "True";
                    CheckBox5.Checked = dr["freezeState"].ToString() == "True";
                    Label7.Text = "有效 查询";
                }
                else
                {
                    Label7.Text = "无效";
                }
            }
            catch
            {
                Label7.Text = "错误无效";
            }

        }
        /// <summary>
        /// Writes only the authority flag, then refreshes the same way.
        /// </summary>
        protected void Button4_Click(object sender, EventArgs e)
        {
            try
            {
                bllProxy.SetProxyAuthority(SelectedProxyId,CheckBox4.Checked?1:0);
                DataSet ds = bllProxy.GetProxyAuthorization(SelectedProxyId);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    DataRow dr = ds.Tables[0].Rows[0];
                    DataRow dr1 = ds.Tables[0].Rows[1];
                    DataRow dr2 = ds.Tables[0].Rows[2];
                    SelectedProxyId = int.Parse(dr["ProxyID"].ToString());
                    CheckBox1.Checked = dr["kz"].ToString() == "1";
                    CheckBox2.Checked = dr1["m_bool"].ToString() == "1";
                    CheckBox3.Checked = dr2["m_bool"].ToString() == "1";
                    CheckBox4.Checked = dr["Authority"].ToString() == "True";
                    CheckBox5.Checked = dr["freezeState"].ToString() == "True";
                    Label7.Text = "有效 查询";
                }
                else
                {
                    Label7.Text = "无效";
                }

            }
            catch
            {
                Label7.Text = "错误无效";
            }
           
        }

    }
}
