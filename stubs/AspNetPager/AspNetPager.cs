// Stand-in for Wuqi.Webdiyer.AspNetPager (the paging control): only the members the pages use; a working pager whose page links post back.
// Pages set RecordCount, read StartRecordIndex/EndRecordIndex (1-based, inclusive) and rebind in PageChanged.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Wuqi.Webdiyer
{
    public class AspNetPager : WebControl, IPostBackEventHandler
    {
        public event EventHandler PageChanged;

        public int RecordCount
        {
            get { return GetInt("RecordCount", 0); }
            set { ViewState["RecordCount"] = Math.Max(0, value); }
        }

        public int PageSize
        {
            get { return GetInt("PageSize", 10); }
            set { ViewState["PageSize"] = Math.Max(1, value); }
        }

        // 1-based; kept within 1..PageCount whenever read, so a changed RecordCount never leaves it past the last page.
        public int CurrentPageIndex
        {
            get { return Math.Min(GetInt("CurrentPageIndex", 1), PageCount); }
            set { ViewState["CurrentPageIndex"] = Math.Max(1, value); }
        }

        public int PageCount
        {
            get { return Math.Max(1, (RecordCount + PageSize - 1) / PageSize); }
        }

        public int StartRecordIndex
        {
            get { return (CurrentPageIndex - 1) * PageSize + 1; }
        }

        // With no records this is PageSize (the whole first page), so the range is never empty or reversed.
        public int EndRecordIndex
        {
            get
            {
                int end = CurrentPageIndex * PageSize;
                return RecordCount > 0 ? Math.Min(end, RecordCount) : end;
            }
        }

        protected override HtmlTextWriterTag TagKey
        {
            get { return HtmlTextWriterTag.Div; }
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            Page.ClientScript.ValidateEvent(UniqueID, eventArgument);
            int page;
            if (!int.TryParse(eventArgument, out page))
            {
                return;
            }
            CurrentPageIndex = Math.Min(Math.Max(page, 1), PageCount);
            OnPageChanged(EventArgs.Empty);
        }

        protected virtual void OnPageChanged(EventArgs e)
        {
            EventHandler handler = PageChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// The layout is fixed here: a count line, first, previous, next and last links, and at
        /// most ten numbered links around the current page (e.g. page 8 of 20 shows 3 to 12). The
        /// AspNetPager control instead offers properties such as NumericButtonCount and the button
        /// texts.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            int current = CurrentPageIndex;
            int count = PageCount;
            writer.Write("共" + RecordCount + "条 第" + current + "/" + count + "页 ");
            RenderLink(writer, 1, "首页", current > 1);
            RenderLink(writer, current - 1, "上一页", current > 1);
            int first = Math.Max(1, Math.Min(current - 5, count - 9));
            int last = Math.Min(count, first + 9);
            for (int i = first; i <= last; i++)
            {
                RenderLink(writer, i, i.ToString(), i != current);
            }
            RenderLink(writer, current + 1, "下一页", current < count);
            RenderLink(writer, count, "尾页", current < count);
        }

        private void RenderLink(HtmlTextWriter writer, int page, string text, bool enabled)
        {
            if (!enabled)
            {
                writer.Write("<span>" + text + "</span> ");
                return;
            }
            string argument = page.ToString();
            Page.ClientScript.RegisterForEventValidation(UniqueID, argument);
            writer.AddAttribute(HtmlTextWriterAttribute.Href, Page.ClientScript.GetPostBackClientHyperlink(this, argument));
            writer.RenderBeginTag(HtmlTextWriterTag.A);
            writer.Write(text);
            writer.RenderEndTag();
            writer.Write(" ");
        }

        private int GetInt(string key, int fallback)
        {
            object value = ViewState[key];
            return value == null ? fallback : (int)value;
        }
    }
}
