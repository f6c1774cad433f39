/*
 * Shows and saves the schedule of two plans, types "0" and "1", which are stored as operation
 * elements in an XML file whose path comes from the TaskXmlPath setting. On the first load,
 * BindSet fills the hour and minute drop-downs with 0–23 and 0–59, then ReadXMLFile copies each
 * stored operation into the controls for its plan type. On submit, btnSubmit_Click checks both day
 * lists, builds one XMLClass per plan and passes them to CreateXMLFile, which replaces the file's
 * content. Any failure in the handler is reported through MessageBox along with the page's own
 * URL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ObteVel.Common;
using ObteVel.BLL;
using ObteVel.Model;
using System.Xml;
using ObteVel.ProxyWeb.Public;

namespace ObteVel.QPProxyWeb.SysRoot
{
    public partial class SystemSet : AdminBase
    {
        /// <summary>
        /// Evaluated once, when the class is first used, from the request in flight at that moment;
        /// every page instance reads and writes through this same path.
        /// </summary>
        static string filePath = HttpContext.Current.Server.MapPath(PublicFunction.GetConfigValue("TaskXmlPath"));

        protected void Page_Load(object sender, EventArgs e)
        {
            // Only on the first request; on postback the drop-downs already hold their items, and
            // binding again would insert the items a second time.
            if (!IsPostBack)
            {
                BindSet();
            }
        }

        #region 绑定设置
        protected void BindSet()
        {
            // Item i is inserted at index i, so each item's index equals its value; ReadXMLFile
            // relies on this when it sets SelectedIndex straight from a stored number, e.g. hour
            // "7" selects index 7.
            for (int i = 0; i < 24; i++)
            {
                ddTaxHour.Items.Insert(i, new ListItem(i.ToString(), i.ToString()));
            }
            for (int i = 0; i < 60; i++)
            {
                ddTaxMinute.Items.Insert(i, new ListItem(i.ToString(), i.ToString()));
            }
            for (int i = 0; i < 24; i++)
            {
                ddSendBHour.Items.Insert(i, new ListItem(i.ToString(), i.ToString()));
            }
            for (int i = 0; i < 60; i++)
            {
                ddSendBMinute.Items.Insert(i, new ListItem(i.ToString(), i.ToString()));
            }
            // Reading comes after filling, so the indexes that ReadXMLFile selects exist in the
            // lists.
            ReadXMLFile();
        }
        #endregion

        #region 添加或修改设置
        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                List<XMLClass> list = new List<XMLClass>();
                // TimeType "0" takes no day list, and the typed days are saved empty; "1" takes
                // days 0–6 and "2" takes days 1–30, separated by commas.
                string tTaxTimeType = ddTaxTimeType.SelectedValue;
                string taxDay = tTaxDay.Value;
                if (tTaxTimeType != "0")
                {
                    if (string.IsNullOrWhiteSpace(taxDay))
                    {
                        throw new Exception("任务设置格式不正确");
                    }
                    // Split keeps empty entries, so "1,,3" or a trailing comma yields an empty
                    // string that fails TryParse and throws.
                    string[] taxDays = taxDay.Split(',');
                    foreach (var day in taxDays)
                    {
                        int sInt;
                        if (int.TryParse(day, out sInt))
                        {
                            if ((sInt < 1 || sInt > 30) && tTaxTimeType == "2")
                            {
                                throw new Exception("计划任务【周作业A】设置范围为0-6");
                            }
                            if ((sInt < 0 || sInt > 6) && tTaxTimeType == "1")
                            {
                                throw new Exception("计划任务【周作业A】设置范围为0-6");
                            }
                        }
                        else
                        {
                            throw new Exception("计划任务【周作业A】设置范围为0-6");
                        }
                        string[] fDays = taxDays;
                        // Duplicates are compared as strings, so "3,3" is rejected while "3,03"
                        // passes; the list is scanned once per entry.
                        if (fDays.Where(w => w.Equals(day)).Count() > 1)
                        {
                            throw new Exception("天数重复");
                        }
                    }
                }
                else
                {
                    taxDay = string.Empty;
                }

                string taxActive = taxIsActive.Checked == true ? "1" : "0";
                // Taken from the hidden field that ReadXMLFile filled, so the stored last run date
                // is saved back as the page received it.
                string taxLastExecDate = taxLastExecDateH.Value;
                // PlanType "0" and "1" are the keys ReadXMLFile uses to route an operation back to
                // this group of controls.
                list.Add(new XMLClass() { PlanType = "0", PlanName = "创建作业计划", TimeType = tTaxTimeType, IsActive = taxActive, Day = taxDay, Hour = ddTaxHour.SelectedValue, Minute = ddTaxMinute.SelectedValue, LastExecDate = taxLastExecDate });

                string sendBTimeType = ddSendBTimeType.SelectedValue;
                string sendBDay = tSendBDay.Value;
                if (sendBTimeType != "0")
                {
                    if (string.IsNullOrWhiteSpace(sendBDay))
                    {
                        throw new Exception("任务设置格式不正确");
                    }
                    string[] sendBDays = sendBDay.Split(',');
                    foreach (var day in sendBDays)
                    {
                        int sInt;
                        if (int.TryParse(day, out sInt))
                        {
                            if ((sInt < 1 || sInt > 30) && sendBTimeType == "2")
                            {
                                throw new Exception("任务设置格式不正确");
                            }
                            if ((sInt < 0 || sInt > 6) && sendBTimeType == "1")
                            {
                                throw new Exception("任务设置格式不正确");
                            }
                        }
                        else
                        {
                            throw new Exception("任务设置格式不正确");
                        }
                        string[] fDays = sendBDays;
                        if (fDays.Where(w => w.Equals(day)).Count() > 1)
                        {
                            throw new Exception("天数重复");
                        }
                    }
                }
                else
                {
                    sendBDay = string.Empty;
                }

                string sendBActive = sendBIsActive.Checked == true ? "1" : "0";
                string sendBLastExec = sendBLastExecDateH.Value;
                list.Add(new XMLClass() { PlanType = "1", PlanName = "配分作业计划", TimeType = sendBTimeType, IsActive = sendBActive, LastExecDate = sendBLastExec, Day = sendBDay, Hour = ddSendBHour.SelectedValue, Minute = ddSendBMinute.SelectedValue });

                // Reached only when both groups have passed their checks, so a bad entry in either
                // group throws before the file is touched.
                CreateXMLFile(list);

                MessageBox.ShowAndRedirect(this.Page, "设置成功", Request.RawUrl);
            }
            catch (Exception ex)
            {
                // The error text is whatever message the exception carries, including XML or IO
                // errors raised inside CreateXMLFile.
                MessageBox.ShowAndRedirect(this.Page, ex.Message, Request.RawUrl);
            }
        }
        #endregion

        #region 读取XML
        public void ReadXMLFile()
        {
            try
            {
                if (string.IsNullOrWhiteSpace(filePath))
                {
                    throw new Exception("找不到任务进度配置文件");
                }
                XmlDocument xmlDoc = new XmlDocument();
                // A null resolver stops loading from fetching external DTDs or entities.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(filePath);
                // A bare name here matches only a document element called operations.
                XmlNode node = xmlDoc.SelectSingleNode("operations");
                if (node == null)
                {
                    throw new Exception("找不到任务进度配置XML文件");
                }
                else
                {
                    XmlNodeList nodeList = node.ChildNodes;
                    // Each child is cast to XmlElement; any other node kind placed directly under
                    // the root ends the whole read in the catch.
                    foreach (XmlNode itemD in nodeList)
                    {

                        XmlElement xe = (XmlElement)itemD;
                        // Each lookup takes the first match and its Value attribute, so a missing
                        // element or attribute throws and stops the loop, leaving later operations
                        // unbound.
                        string planName = xe.GetElementsByTagName("PlanName")[0].Attributes["Value"].Value.ToString();
                        string planType = xe.GetElementsByTagName("PlanType")[0].Attributes["Value"].Value.ToString();
                        string isActive = xe.GetElementsByTagName("IsActive")[0].Attributes["Value"].Value.ToString();
                        string timeType = xe.GetElementsByTagName("TimeType")[0].Attributes["Value"].Value.ToString();
                        string lastExecDate = xe.GetElementsByTagName("LastExecDate")[0].Attributes["Value"].Value.ToString();
                        if (string.IsNullOrWhiteSpace(planName))
                        {
                            continue;
                        }
                        if (string.IsNullOrWhiteSpace(planType) || string.IsNullOrWhiteSpace(planType))
                        {
                            continue;
                        }
                        // Day, Hour and Minute sit inside the TimeType element, which is where
                        // CreateXMLFile writes them.
                        XmlNode timeTypeNode = xe.GetElementsByTagName("TimeType")[0];
                        XmlElement xe2 = (XmlElement)timeTypeNode;
                        string day = xe2.GetElementsByTagName("Day").Item(0).Attributes["Value"].Value.ToString();
                        string hour = xe2.GetElementsByTagName("Hour").Item(0).Attributes["Value"].Value.ToString();
                        string minute = xe2.GetElementsByTagName("Minute").Item(0).Attributes["Value"].Value.ToString();
                        if (planType == "0")
                        {
                            tTaxDay.Value = day;
                            // The stored hour is used directly as a list index, which matches the
                            // value because BindSet inserted items in order; an empty value
                            // selects 0.
                            ddTaxHour.SelectedIndex = string.IsNullOrWhiteSpace(hour) ? 0 : Convert.ToInt32(hour);
                            ddTaxMinute.SelectedIndex = string.IsNullOrWhiteSpace(minute) ? 0 : Convert.ToInt32(minute);
                            // TimeType "0", "1" or "2" is likewise used as an index, so the type
                            // list's items must be in that order.
                            ddTaxTimeType.SelectedIndex = Convert.ToInt32(timeType);
                            taxLastExecDateH.Value = lastExecDate;
                            // The date is copied to both the visible box and the hidden field;
                            // only the hidden one is read back on submit.
                            taxLastExecDate.Value = lastExecDate;
                            taxIsActive.Checked = (isActive == "1");
                        }
                        else if (planType == "1")
                        {
                            tSendBDay.Value = day;
                            ddSendBHour.SelectedIndex = string.IsNullOrWhiteSpace(hour) ? 0 : Convert.ToInt32(hour);
                            ddSendBMinute.SelectedIndex = string.IsNullOrWhiteSpace(minute) ? 0 : Convert.ToInt32(minute);
                            ddSendBTimeType.SelectedIndex = Convert.ToInt32(timeType);
                            sendBLastExecDateH.Value = lastExecDate;

                            sendBLastExecDate.Value = lastExecDate;
                            sendBIsActive.Checked = (isActive == "1");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Shown without a redirect, so the controls keep whatever had been bound before
                // the failure.
                MessageBox.Show(this.Page, ex.Message);
            }
        }
        #endregion

        #region 改变类型下拉双向绑定
        protected void ddTimeType_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// One plan held as plain strings; CreateXMLFile turns each property into one element of an
        /// operation.
        /// </summary>
        public class XMLClass
        {
            public string PlanType { get; set; }
            public string PlanName { get; set; }
            public string TimeType { get; set; }
            public string IsActive { get; set; }
            public string Day { get; set; }
            public string Hour { get; set; }
            public string Minute { get; set; }
            public string LastExecDate { get; set; }
        }
        #endregion

        #region 生成XML数据
        /// <summary>
        /// The existing file is loaded first, so a missing or malformed file throws before anything
        /// is written. LoadXml then discards that content for an empty operations root, so the
        /// saved file holds only the operations in list.
        /// </summary>
        public void CreateXMLFile(List<XMLClass> list)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(filePath);
            xmlDoc.LoadXml("<operations />");
            XmlNode root = xmlDoc.SelectSingleNode("operations");
            foreach (var item in list)
            {
                // Each value is written twice, as element text and as a Value attribute;
                // ReadXMLFile reads only the attribute.
                XmlElement xe = xmlDoc.CreateElement("operation");

                XmlElement PlanType = xmlDoc.CreateElement("PlanType");
                PlanType.InnerText = item.PlanType;
                XmlAttribute PlanTypeXml = xmlDoc.CreateAttribute("Value");
                PlanTypeXml.Value = item.PlanType;
                PlanType.SetAttributeNode(PlanTypeXml);
                xe.AppendChild(PlanType);

                XmlElement PlanName = xmlDoc.CreateElement("PlanName");
                PlanName.InnerText = item.PlanName;
                XmlAttribute PlanNameXml = xmlDoc.CreateAttribute("Value");
                PlanNameXml.Value = item.PlanName;
                PlanName.SetAttributeNode(PlanNameXml);
                xe.AppendChild(PlanName);

                XmlElement IsActive = xmlDoc.CreateElement("IsActive");
                IsActive.InnerText = item.IsActive;
                XmlAttribute IsActiveXml = xmlDoc.CreateAttribute("Value");
                IsActiveXml.Value = item.IsActive;
                IsActive.SetAttributeNode(IsActiveXml);
                xe.AppendChild(IsActive);

                XmlElement LastExecDate = xmlDoc.CreateElement("LastExecDate");
                LastExecDate.InnerText = item.LastExecDate;
                XmlAttribute LastExecDateXml = xmlDoc.CreateAttribute("Value");
                LastExecDateXml.Value = item.LastExecDate;
                LastExecDate.SetAttributeNode(LastExecDateXml);
                xe.AppendChild(LastExecDate);

                XmlElement TimeType = xmlDoc.CreateElement("TimeType");
                TimeType.InnerText = item.TimeType;
                XmlAttribute TimeTypeAttr = xmlDoc.CreateAttribute("Value");
                TimeTypeAttr.Value = item.TimeType;
                TimeType.SetAttributeNode(TimeTypeAttr);
                xe.AppendChild(TimeType);

                XmlElement Day = xmlDoc.CreateElement("Day");
                Day.InnerText = item.Day;
                XmlAttribute DayAttr = xmlDoc.CreateAttribute("Value");
                DayAttr.Value = item.Day;
                Day.SetAttributeNode(DayAttr);
                // Appended under TimeType rather than the operation, matching where ReadXMLFile
                // looks for Day, Hour and Minute.
                TimeType.AppendChild(Day);

                XmlElement Hour = xmlDoc.CreateElement("Hour");
                Hour.InnerText = item.Hour;
                XmlAttribute HourAttr = xmlDoc.CreateAttribute("Value");
                // Setting InnerText on an attribute sets its value, the same as assigning Value.
                HourAttr.InnerText = item.Hour;
                Hour.SetAttributeNode(HourAttr);
                TimeType.AppendChild(Hour);

                XmlElement Minute = xmlDoc.CreateElement("Minute");
                Minute.InnerText = item.Minute;
                XmlAttribute MinuteAttr = xmlDoc.CreateAttribute("Value");
                MinuteAttr.InnerText = item.Minute;
                Minute.SetAttributeNode(MinuteAttr);
                TimeType.AppendChild(Minute);

                root.AppendChild(xe);
            }

            // Writes the whole rebuilt document over the file at filePath.
            xmlDoc.Save(filePath);
        }

        #endregion
    }
}
