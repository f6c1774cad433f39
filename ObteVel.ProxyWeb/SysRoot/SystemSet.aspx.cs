/*
 * Page for editing two scheduled plans, the tax update (PlanType 0) and the bonus payout (PlanType
 * 1), stored in an XML file whose path comes from the SystemSetPath config value. On first load
 * BindSet fills the hour and minute dropdowns and then ReadXMLFile copies each Assignment element
 * into the controls. On submit, btnSubmit_Click checks the day lists, builds one XMLClass per plan
 * and has CreateXMLFile rewrite the file from them. LastExecDate is not edited here; it
 * round-trips through hidden fields so a save keeps the stored value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data;
using ObteVel.Common;
using ObteVel.BLL;
using ObteVel.Model;
using Wuqi.Webdiyer;
using ObteVel.ProxyWeb.Public;
using QPServiceAPI;
using System.Xml;

namespace ObteVel.ProxyWeb.SysRoot
{
    public class SystemSet : AdminBase
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected DropDownList ddTaxTimeType;
        protected HtmlInputText tTaxDay;
        protected DropDownList ddTaxHour;
        protected DropDownList ddTaxMinute;
        protected HtmlInputCheckBox taxIsActive;
        protected HtmlInputText taxLastExecDate;
        protected HtmlInputHidden taxLastExecDateH;
        protected DropDownList ddSendBTimeType;
        protected HtmlInputText tSendBDay;
        protected DropDownList ddSendBHour;
        protected DropDownList ddSendBMinute;
        protected HtmlInputCheckBox sendBIsActive;
        protected HtmlInputText sendBLastExecDate;
        protected HtmlInputHidden sendBLastExecDateH;
        protected Button btnSubmit;

        //系统配置
        private static string systemSetPath = HttpContext.Current.Server.MapPath(PublicFunction.GetConfigValue("SystemSetPath"));

        /// <summary>
        /// The dropdowns are filled only on the first request, because postbacks restore them from
        /// view state.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                BindSet();
            }
        }

        /// <summary>
        /// 绑定页面数据
        /// </summary>
        protected void BindSet()
        {
            //绑定下拉
            for (int i = 0; i < 24; i++)
            {
                // Items are inserted in order 0 to 23, so an item's index equals its hour.
                // ReadXMLFile relies on this when it sets SelectedIndex from the stored number, so
                // the lists must be filled before the file is read.
                this.ddTaxHour.Items.Insert(i, new ListItem(i.ToString(), i.ToString()));
            }
            for (int i = 0; i < 60; i++)
            {
                this.ddTaxMinute.Items.Insert(i, new ListItem(i.ToString(), i.ToString()));
            }
            //绑定下拉
            for (int i = 0; i < 24; i++)
            {
                this.ddSendBHour.Items.Insert(i, new ListItem(i.ToString(), i.ToString()));
            }
            for (int i = 0; i < 60; i++)
            {
                this.ddSendBMinute.Items.Insert(i, new ListItem(i.ToString(), i.ToString()));
            }
            //读取文件
            this.ReadXMLFile();
        }

        /// <summary>
        /// 提交
        /// </summary>
        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            // Any validation failure throws, which skips CreateXMLFile so the file is unchanged.
            // The catch shows the message and reloads the page, so posted edits are replaced by
            // the file contents.
            try
            {
                List<XMLClass> list = new List<XMLClass>();
                //抽水计划
                string taxTimeType = this.ddTaxTimeType.SelectedValue;
                string taxDay = this.tTaxDay.Value;
                // TimeType "0" ignores the day box and stores an empty day list.
                if (taxTimeType != "0")
                {
                    if (string.IsNullOrWhiteSpace(taxDay))
                    {
                        throw new Exception("日期填写有误。");
                    }
                    //判断是否为有效数字且不重复
                    string[] days = taxDay.Split(',');
                    int dayNumber;
                    // Every entry must parse as an integer. For TimeType "2" it must be in 1 to
                    // 30, and for "1" in 0 to 6; for example, "1,3,5" passes for both.
                    foreach (var item in days)
                    {
                        if (int.TryParse(item, out dayNumber))
                        {
                            if ((dayNumber < 1 || dayNumber > 30) && taxTimeType == "2")
                            {
                                throw new Exception("抽水计划日期填写有误。");
                            }
                            if ((dayNumber < 0 || dayNumber > 6) && taxTimeType == "1")
                            {
                                throw new Exception("抽水计划日期填写有误。");
                            }
                        }
                        else
                        {
                            throw new Exception("抽水计划日期填写有误。");
                        }
                        // Each entry is counted against the whole list as text; for example,
                        // "1,2,1" finds "1" twice and is rejected.
                        if (days.Where(w => w.Equals(item)).Count() > 1)
                        {
                            throw new Exception("抽水计划日期填写重复。");
                        }
                    }
                }
                else
                {
                    taxDay = string.Empty;
                }
                string taxHour = this.ddTaxHour.SelectedValue;
                string taxMinute = this.ddTaxMinute.SelectedValue;
                string taxIsActive = this.taxIsActive.Checked ? "1" : "0";
                // Comes from the hidden field filled by ReadXMLFile, so the stored last run time
                // is written back unchanged.
                string taxLastExecDate = this.taxLastExecDateH.Value;
                list.Add(new XMLClass() { PlanType = "0", PlanName = "更新抽水", TimeType = taxTimeType, IsActive = taxIsActive, Day = taxDay, Hour = taxHour, Minute = taxMinute, LastExecDate = taxLastExecDate });
                //发放红利计划
                string sendBTimeType = this.ddSendBTimeType.SelectedValue;
                string sendBDay = this.tSendBDay.Value;
                // Same day-list checks as the tax plan, with the bonus plan's error messages.
                if (sendBTimeType != "0")
                {
                    if (string.IsNullOrWhiteSpace(sendBDay))
                    {
                        throw new Exception("日期填写有误。");
                    }
                    //判断是否为有效数字且不重复
                    string[] days = sendBDay.Split(',');
                    int dayNumber;
                    foreach (var item in days)
                    {
                        if (int.TryParse(item, out dayNumber))
                        {
                            if ((dayNumber < 1 || dayNumber > 30) && sendBTimeType == "2")
                            {
                                throw new Exception("发放红利计划日期填写有误。");
                            }
                            if ((dayNumber < 0 || dayNumber > 6) && sendBTimeType == "1")
                            {
                                throw new Exception("发放红利计划日期填写有误。");
                            }
                        }
                        else
                        {
                            throw new Exception("发放红利计划日期填写有误。");
                        }
                        if (days.Where(w => w.Equals(item)).Count() > 1)
                        {
                            throw new Exception("发放红利计划日期填写重复。");
                        }
                    }
                }
                else
                {
                    sendBDay = string.Empty;
                }
                string sendBHour = this.ddSendBHour.SelectedValue;
                string sendBMinute = this.ddSendBMinute.SelectedValue;
                string sendBIsActive = this.sendBIsActive.Checked ? "1" : "0";
                string sendBLastExecDate = this.sendBLastExecDateH.Value;
                list.Add(new XMLClass() { PlanType = "1", PlanName = "发放红利", TimeType = sendBTimeType, IsActive = sendBIsActive, Day = sendBDay, Hour = sendBHour, Minute = sendBMinute, LastExecDate = sendBLastExecDate });
                // Written only after both plans pass validation, so the file is never saved with
                // just one of them.
                this.CreateXMLFile(list);
                MessageBox.ShowAndRedirect(this.Page, "修改成功！", Request.RawUrl);
            }
            catch (Exception ex)
            {
                MessageBox.ShowAndRedirect(this.Page, ex.Message, Request.RawUrl);
            }
        }


        //读取
        public void ReadXMLFile()
        {
            try
            {
                // An empty path is turned into a shown error rather than a load attempt.
                if (string.IsNullOrWhiteSpace(systemSetPath))
                {
                    throw new Exception("获取XML文件路径为空。");
                }
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the file are not
                // fetched while loading.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(systemSetPath);    // 将文档加载到XmlDocument对象中。 
                // The root element must be named Assignments; each child is read as one plan.
                XmlNode xnl = xmlDoc.SelectSingleNode("Assignments");
                if (xnl == null)
                {
                    throw new Exception("获取文件失败。");
                }
                XmlNodeList xnl0 = xnl.ChildNodes;
                foreach (XmlNode xn in xnl0)
                {
                    XmlElement xe = (XmlElement)xn;
                    // Each Assignment must contain these elements with a Value attribute. If one
                    // is missing, the indexer or attribute lookup fails and the catch shows the
                    // error.
                    string planName = xe.GetElementsByTagName("PlanName")[0].Attributes["Value"].Value.ToString();
                    string planType = xe.GetElementsByTagName("PlanType")[0].Attributes["Value"].Value.ToString();
                    string isActive = xe.GetElementsByTagName("IsActive")[0].Attributes["Value"].Value.ToString();
                    string timeType = xe.GetElementsByTagName("TimeType")[0].Attributes["Value"].Value.ToString();
                    string lastDate = xe.GetElementsByTagName("LastExecDate")[0].Attributes["Value"].Value.ToString();
                    // Elements with an empty name or type are skipped; types other than "0" and
                    // "1" are read but fill no controls.
                    if (!string.IsNullOrWhiteSpace(planName) && !string.IsNullOrWhiteSpace(planType))
                    {
                        if (!(string.IsNullOrWhiteSpace(planType)))
                        {
                            // Day, Hour and Minute sit inside the TimeType element, matching the
                            // nesting CreateXMLFile writes.
                            XmlNode tN = xe.GetElementsByTagName("TimeType")[0];
                            XmlElement tE = (XmlElement)tN;
                            string day = tE.GetElementsByTagName("Day")[0].Attributes["Value"].Value.ToString();
                            string hour = tE.GetElementsByTagName("Hour")[0].Attributes["Value"].Value.ToString();
                            string minute = tE.GetElementsByTagName("Minute")[0].Attributes["Value"].Value.ToString();
                            if (planType == "0")
                            {
                                this.tTaxDay.Value = day;
                                // The stored number is used as the dropdown index, which equals
                                // the hour because of how BindSet filled the list; a blank value
                                // selects 0.
                                this.ddTaxHour.SelectedIndex = string.IsNullOrWhiteSpace(hour) ? 0 : Convert.ToInt32(hour);
                                this.ddTaxMinute.SelectedIndex = string.IsNullOrWhiteSpace(minute) ? 0 : Convert.ToInt32(minute);
                                // TimeType is also used as an index, so it only selects the right
                                // item if the dropdown's items are listed in the order of their
                                // values.
                                this.ddTaxTimeType.SelectedIndex = Convert.ToInt32(timeType);
                                // The hidden copy is what btnSubmit_Click writes back; the visible
                                // box is for display.
                                this.taxLastExecDateH.Value = lastDate;
                                this.taxLastExecDate.Value = lastDate;
                                this.taxIsActive.Checked = isActive == "1";
                            }
                            else if (planType == "1")
                            {
                                this.tSendBDay.Value = day;
                                this.ddSendBHour.SelectedIndex = string.IsNullOrWhiteSpace(hour) ? 0 : Convert.ToInt32(hour);
                                this.ddSendBMinute.SelectedIndex = string.IsNullOrWhiteSpace(minute) ? 0 : Convert.ToInt32(minute);
                                this.ddSendBTimeType.SelectedIndex = Convert.ToInt32(timeType);
                                this.sendBLastExecDateH.Value = lastDate;
                                this.sendBLastExecDate.Value = lastDate;
                                this.sendBIsActive.Checked = isActive == "1";
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Read errors are shown on the page instead of failing the request, so the
                // controls keep their defaults.
                MessageBox.Show(this.Page, ex.Message);
            }
        }

        protected void ddTimeType_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="list"></param>
        public void CreateXMLFile(List<XMLClass> list)
        {
            //创建文件

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            // Load requires the existing file to be readable. LoadXml then replaces everything
            // with an empty Assignments root, so the saved file holds only the plans in list.
            xmlDoc.Load(systemSetPath);    // 将文档加载到XmlDocument对象中。 
            xmlDoc.LoadXml("<Assignments></Assignments>");

            XmlNode xmlRoot = xmlDoc.SelectSingleNode("Assignments");//开点

            // Each plan becomes one Assignment, and each field is written twice: as element text
            // and as a Value attribute. ReadXMLFile reads only the Value attribute.
            foreach (var item in list)
            {
                XmlElement xmlAssignment = xmlDoc.CreateElement("Assignment");

                XmlElement xmlE = xmlDoc.CreateElement("PlanType");
                xmlE.InnerText = item.PlanType;
                XmlAttribute xmlEa = xmlDoc.CreateAttribute("Value");
                xmlEa.Value = item.PlanType;
                xmlE.SetAttributeNode(xmlEa);
                xmlAssignment.AppendChild(xmlE);

                XmlElement xmlE1 = xmlDoc.CreateElement("PlanName");
                xmlE1.InnerText = item.PlanName;
                XmlAttribute xmlE1a = xmlDoc.CreateAttribute("Value");
                xmlE1a.Value = item.PlanName;
                xmlE1.SetAttributeNode(xmlE1a);
                xmlAssignment.AppendChild(xmlE1);

                XmlElement xmlE2 = xmlDoc.CreateElement("IsActive");
                xmlE2.InnerText = item.IsActive;
                XmlAttribute xmlE2a = xmlDoc.CreateAttribute("Value");
                xmlE2a.Value = item.IsActive;
                xmlE2.SetAttributeNode(xmlE2a);
                xmlAssignment.AppendChild(xmlE2);

                XmlElement xmlE4 = xmlDoc.CreateElement("LastExecDate");
                xmlE4.InnerText = item.LastExecDate;
                XmlAttribute xmlE4a = xmlDoc.CreateAttribute("Value");
                xmlE4a.Value = item.LastExecDate;
                xmlE4.SetAttributeNode(xmlE4a);
                xmlAssignment.AppendChild(xmlE4);

                // TimeType is both a field and the parent of Day, Hour and Minute.
                XmlElement xmlP0 = xmlDoc.CreateElement("TimeType");
                xmlP0.InnerText = item.TimeType;
                XmlAttribute xmlP0a = xmlDoc.CreateAttribute("Value");
                xmlP0a.Value = item.TimeType;
                xmlP0.SetAttributeNode(xmlP0a);
                xmlAssignment.AppendChild(xmlP0);

                XmlElement xmlP4 = xmlDoc.CreateElement("Day");
                xmlP4.InnerText = item.Day;
                XmlAttribute xmlP4a = xmlDoc.CreateAttribute("Value");
                xmlP4a.Value = item.Day;
                xmlP4.SetAttributeNode(xmlP4a);
                xmlP0.AppendChild(xmlP4);

                XmlElement xmlP5 = xmlDoc.CreateElement("Hour");
                xmlP5.InnerText = item.Hour;
                XmlAttribute xmlP5a = xmlDoc.CreateAttribute("Value");
                xmlP5a.InnerText = item.Hour;
                xmlP5.SetAttributeNode(xmlP5a);
                xmlP0.AppendChild(xmlP5);

                XmlElement xmlP6 = xmlDoc.CreateElement("Minute");
                xmlP6.InnerText = item.Minute;
                XmlAttribute xmlP6a = xmlDoc.CreateAttribute("Value");
                xmlP6a.InnerText = item.Minute;
                xmlP6.SetAttributeNode(xmlP6a);
                xmlP0.AppendChild(xmlP6);
                xmlRoot.AppendChild(xmlAssignment);
            }
            // Overwrites the file at the same path it was read from.
            xmlDoc.Save(systemSetPath);
        }

        /// <summary>
        /// 配置类
        /// </summary>
        public class XMLClass
        {
            /// <summary>
            /// 0 更新抽水  1 发放红利
            /// </summary>
            public string PlanType { get; set; }
            /// <summary>
            /// 计划名称
            /// </summary>
            public string PlanName { get; set; }
            /// <summary>
            /// 0无计划 1按周 2按天
            /// </summary>
            public string TimeType { get; set; }
            /// <summary>
            /// 是否启用
            /// </summary>
            public string IsActive { get; set; }
            /// <summary>
            /// 日期   1,2
            /// </summary>
            public string Day { get; set; }
            /// <summary>
            /// 小时
            /// </summary>
            public string Hour { get; set; }
            /// <summary>
            /// 分钟
            /// </summary>
            public string Minute { get; set; }
            /// <summary>
            /// 最后执行时间
            /// </summary>
            public string LastExecDate { get; set; }
        }
    }
}
