/*
 * Lists the proxy levels of the signed-in proxy in a repeater and lets the user add, delete or
 * update levels. The button handlers read level ids and values from two hidden fields that the
 * page fills in. Single-item actions show a message and redirect to the same URL, which reloads
 * the list. The batch save collects per-item errors and rebinds only when no update failed.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using ObteVel.BLL;
using ObteVel.Common;

namespace ObteVel.QPProxyWeb.SysRoot
{
    public partial class ProxySet : AdminBase
    {
        /// <summary>
        /// Highest plevel25 value found by BindData; it starts at 0, so with no rows it stays 0.
        /// </summary>
        public int maxLevel;

        private ObteVel.BLL.ProxyInfo bll = new ObteVel.BLL.ProxyInfo();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                BindData();
            }
        }

        protected void BindData()
        {
            try
            {
                DataSet ds = bll.GetProxyLevel();

                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Rows with levels 1, 3 and 2 leave maxLevel at 3.
                    int level = Convert.ToInt32(dr["plevel25"]);

                    if (maxLevel < level)
                        maxLevel = level;
                }
                reptDataPager.DataSource = ds;
                reptDataPager.DataBind();
            }
            catch (Exception) { throw; }
        }
        protected void saveBtn_Click(object sender, EventArgs e)
        {
            try
            {
                // Here idHidden must hold a single number; anything else throws and ends up in the
                // catch below.
                int id = Convert.ToInt32(idHidden.Value);
                string val = string.Empty;
                val = valHidden.Value;
                bll.UpdateProxyLevel(Proxy.ProxyID, id, val);
                // Redirecting to the same URL makes Page_Load run BindData again on a fresh
                // request.
                MessageBox.ShowAndRedirect(this, "保存成功", Request.RawUrl);
            }
            catch (Exception ex)
            {
                MessageBox.ShowAndRedirect(this.Page, ex.Message, Request.RawUrl);
            }
        }
        protected void addBtn_Click(object sender, EventArgs e)
        {
            try
            {
                // Adding needs no id; only the current proxy is passed.
                bll.AddProxyLevel(Proxy.ProxyID);
                MessageBox.ShowAndRedirect(this.Page, "添加成功", Request.RawUrl);
            }
            catch (Exception ex)
            {
                MessageBox.ShowAndRedirect(this.Page, ex.Message, Request.RawUrl);
            }
        }
        protected void delBtn_Click(object sender, EventArgs e)
        {
            try
            {
                // The id of the level to delete comes from the same hidden field used by saveBtn.
                int id = Convert.ToInt32(idHidden.Value);

                    bll.DeleteProxyLevel(Proxy.ProxyID, id);
                    MessageBox.ShowAndRedirect(this.Page, "删除成功", Request.RawUrl);
            }
            catch (Exception ex)
            {
                MessageBox.ShowAndRedirect(this.Page, ex.Message, Request.RawUrl);
            }
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
            // btnSave expects '*'-joined ids and values in matching order: ids "3*5" with values
            // "a*b" set level 3 to "a" and level 5 to "b".
            if (!string.IsNullOrEmpty(idHidden.Value.Trim()))
            {
                string ids = idHidden.Value.Trim();
                string vals = valHidden.Value.Trim();
                string[] id = ids.Split('*');
                string message = string.Empty;
                string val;
                string[] vs = vals.Split('*');

                for (int i = 0; i < id.Length; i++)
                {
                    // Each item has its own try, so one failure does not stop the remaining
                    // updates; the error texts are joined together.
                    try
                    {
                        string t = id[i];
                        val = vs[i];
                        bll.UpdateProxyLevel(Proxy.ProxyID, Convert.ToInt32(t), val);
                    }
                    catch (Exception ex)
                    {
                        message += ex.Message;
                    }
                }
                // If any update failed, the collected errors are shown and the list is not
                // rebound.
                if (!string.IsNullOrWhiteSpace(message))
                {
                    MessageBox.Show(this, message);
                    return;
                }
                MessageBox.Show(this.Page, "保存成功");
                // Rebinding refreshes the repeater within this same postback, instead of
                // redirecting.
                BindData();
                return;
            }
            else
            {
                // An empty id field means there is nothing to save.
                MessageBox.Show(this, "请输入要保存的内容");
                return;
            }
        }
    }
}
