/*
 * Code-behind for the Top page, derived from OpAdminBase; its Page_Load handler is empty, so it
 * adds no load-time logic of its own.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using ObteVel.BLL;
using ObteVel.Model;

namespace ObteVel.QPProxyWeb.OpRoot
{
	/// <summary>
	/// Top
	/// </summary>
	public partial class Top : OpAdminBase
	{
		protected void Page_Load(object sender, EventArgs e)
		{

		}
	}
}
