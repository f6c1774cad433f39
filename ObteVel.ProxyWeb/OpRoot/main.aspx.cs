using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using ObteVel.Common;
using ObteVel.ProxyWeb.Public;

namespace ObteVel.ProxyWeb.OpRoot
{
    public partial class main : OpAdminBase
    {
    }
}
