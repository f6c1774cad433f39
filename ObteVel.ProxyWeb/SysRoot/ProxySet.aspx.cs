/*
 * Shows and edits the proxy level table for the signed-in proxy. BindData loads all levels into
 * the repeater and records the highest LevelId. The save, add and delete handlers read the chosen
 * level from hidden inputs filled on the client and call the matching ProxyInfo method. They then
 * redirect back to the same URL, showing either a success message or the exception text.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using ObteVel.Common;
using ObteVel.BLL;
using ObteVel.ProxyWeb.Public;

namespace ObteVel.ProxyWeb.SysRoot
{
    public partial class ProxySet : AdminBase
    {
        /// <summary>
        /// Highest LevelId seen by BindData. It stays 0 when the table is empty and on postbacks,
        /// since BindData runs only on the first GET.
        /// </summary>
        public int maxLevel = 0;
        ProxyInfo bllProxy = new ProxyInfo();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                BindData();
            }
        }
        /// <summary>
        /// 绑定数据
        /// </summary>
        protected void BindData()
        {            
            try
            {
                DataSet ds = bllProxy.GetProxyLevel();
                foreach (DataRow drTmp in ds.Tables[0].Rows)
                {
                    // Each LevelId must convert to an integer; for levels 1, 3 and 2 the loop ends
                    // with maxLevel 3.
                    int levelTemp = Convert.ToInt32(drTmp["LevelId"]);
                    if (maxLevel < levelTemp)
                    {
                        maxLevel = levelTemp;
                    }
                }
                this.reptDataPager.DataSource = ds;
                this.reptDataPager.DataBind();
            }
            catch (Exception)
            {    
                // Rethrows unchanged, so a load failure still reaches the normal error handling.
                throw;
            }
            
        }

        /// <summary>
        /// 修改
        /// </summary>
        protected void saveBtn_Click(object sender, EventArgs e)
        {
            try
            {
                // Level ID and description come from hidden inputs. A non-numeric ID throws and
                // ends in the catch, which shows the exception message.
                int levelId = Convert.ToInt32(idHidden.Value);
                string description = nameHidden.Value;
                bllProxy.UpdateProxyLevel(Proxy.ProxyID,levelId,description);
                ObteVel.Common.MessageBox.ShowAndRedirect(this.Page,"修改成功。", Request.RawUrl);
            }
            catch (Exception ex)
            {
                // Failures also redirect to the same URL, so the table is reloaded either way.
                ObteVel.Common.MessageBox.ShowAndRedirect(this.Page, ex.Message, Request.RawUrl);
            }
        }

        /// <summary>
        /// 添加
        /// </summary>
        protected void addBtn_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the proxy ID is passed; which level gets created is decided by
                // AddProxyLevel.
                bllProxy.AddProxyLevel(Proxy.ProxyID);
                Common.MessageBox.ShowAndRedirect(this.Page, "添加成功。", Request.RawUrl);
            }
            catch (Exception ex)
            {
                ObteVel.Common.MessageBox.ShowAndRedirect(this.Page, ex.Message, Request.RawUrl);
            }
        }


        /// <summary>
        /// 删除
        /// </summary>
        protected void delBtn_Click(object sender, EventArgs e)
        {
            try
            {
                // Uses the same hidden level ID as the save handler.
                int levelId = Convert.ToInt32(idHidden.Value);
                bllProxy.DeleteProxyLevel(Proxy.ProxyID, levelId);
                ObteVel.Common.MessageBox.ShowAndRedirect(this.Page, "删除成功。", Request.RawUrl);

            }
            catch (Exception ex)
            {
                ObteVel.Common.MessageBox.ShowAndRedirect(this.Page, ex.Message, Request.RawUrl);
            }
        }


    }
}
