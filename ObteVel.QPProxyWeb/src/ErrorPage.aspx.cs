/*
 * Points the page's back link at a page chosen from the referring URL, so a user who hit an error
 * can return somewhere sensible; with no referrer, or one matching none of the known fragments,
 * the link goes to the login page.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Security.Cryptography;
namespace ObteVel.QPProxyWeb
{
    public class ErrorPage : System.Web.UI.Page
    {
        protected HtmlAnchor backBtn;

        protected void Page_Load(object sender, EventArgs e)
        {
            string path = null;
            // Only the first load chooses the link; postbacks return early without touching it.
            if (IsPostBack)
            {
                return;
            }

            if (Request.UrlReferrer != null)
            {
                path = Request.UrlReferrer.ToString();
                // Fragments are tested in order and the first match wins, so a referrer containing
                // several of them takes the earliest branch's target.
                if (path.Contains("[unreadable string 0]"))
                {
                    path = "[unreadable string 20]";
                }
                else if (path.Contains("[unreadable string 62]"))
                {
                    path = "[unreadable string 80]";
                }
                else if (path.Contains("[unreadable string 124]"))
                {
                    path = "~/HomePage.aspx";
                }
                else
                {
                    path = "~/Login.aspx";
                }
                backBtn.HRef = path;
            }
            else
            {
                backBtn.HRef = "~/Login.aspx";
            }
        }
    }
}
