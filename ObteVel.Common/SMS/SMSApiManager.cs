/*
 * Wraps three SMS provider calls in static methods that build a parameter dictionary, construct
 * SMSApiBase (which sends the request immediately) and turn the raw reply into a RetEntity. Each
 * method starts with IsSuccess true and sets it to false in one catch block that copies the
 * exception message and logs the exception. As a result, callers get the flag and Message instead
 * of an exception. The two send methods throw when the reply differs from the fixed success
 * string, which routes that case into the same catch. The balance query has no such check.
 */
using System;
using System.Collections.Generic;
using log4net;

namespace ObteVel.Common.SMS
{
    /// <summary>
    /// Result carrier returned by every SMSApiManager method instead of throwing.
    /// </summary>
    public class RetEntity
    {
        public bool IsSuccess { get; set; }

        /// <summary>
        /// 信息、异常提示
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Raw reply text from the provider, when the method records it.
        /// </summary>
        public string Status { get; set; }
    }

    public class SMSApiManager
    {
        /// <summary>
        /// 写日志记录
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger("SMSApiManagerLog");

        #region 发送单条短信 - public static RetEntity SendSingleMsg(string account, string password, string mobile, string content, string userAccount)

        /// <summary>
        /// 发送单条短信
        /// </summary>
        /// <returns></returns>
        public static RetEntity SendSingleMsg(string account, string password, string mobile, string content, string userAccount)
        {
            RetEntity _ret;
            SMSApiBase _sMSApiBase;
            string _rtiStr;

            _ret = new RetEntity();
            // Success is assumed until the catch block overrides it.
            _ret.IsSuccess = true;

            try
            {
                Dictionary<string, string> _dic = new Dictionary<string, string>();
                // Keys are fixed and distinct, so Dictionary.Add cannot hit a duplicate key here.
                _dic.Add("account", account);
                _dic.Add("password", password);
                _dic.Add("mobile", mobile);
                _dic.Add("content", content);

                // Construction itself performs the POST, so Result is ready on the next line.
                _sMSApiBase = new SMSApiBase(SMSApiType.SendSingleMsg, _dic, RequestMethodType.POST);
                _rtiStr = _sMSApiBase.Result;
                // Status is set before the reply check, so a rejected reply is still recorded for
                // the caller.
                _ret.Status = _rtiStr;
                if (_rtiStr != "提交成功")
                {
                    // The formatted text names the user account, content and mobile, and it
                    // becomes RetEntity.Message through the catch.
                    throw new Exception(string.Format("用户：{0}，发送短信验证码[{1}]至[{2}]失败，请联系客服人员重新发送！", userAccount, content, mobile));
                }
            }
            catch (Exception ex)
            {
                _ret.Message = ex.Message;
                _ret.IsSuccess = false;
                // The log message is empty; the details come from the logged exception.
                log.Error("", ex);
            }
            return _ret;
        }
        #endregion

        #region 发送群发短信 - public static RetEntity SendMassMsg(string account, string password, string mobile, string content, string userAccount)

        /// <summary>
        /// 发送群发短信
        /// </summary>
        /// <returns></returns>	
        public static RetEntity SendMassMsg(string account, string password, string mobile, string content, string userAccount)
        {
            RetEntity _ret;
            SMSApiBase _sMSApiBase;
            _ret = new RetEntity();
            _ret.IsSuccess = true;

            try
            {
                Dictionary<string, string> _dic = new Dictionary<string, string>();
                _dic.Add("account", account);
                _dic.Add("password", password);
                _dic.Add("mobile", mobile);
                _dic.Add("content", content);

                _sMSApiBase = new SMSApiBase(SMSApiType.SendMassMsg, _dic, RequestMethodType.POST);
                string _rtiStr = _sMSApiBase.Result;
                // Any reply other than the exact success string, including an empty one, is
                // treated as failure.
                if (_rtiStr != "提交成功")
                {
                    throw new Exception(string.Format("用户：{0}，发送短信验证码[{1}]至[{2}]失败，请联系客服人员重新发送！", userAccount, content, mobile));
                }
            }
            catch (Exception ex)
            {
                _ret.Message = ex.Message;
                _ret.IsSuccess = false;
                log.Error("", ex);
            }
            return _ret;
        }
        #endregion

        #region 查询余额 - public static RetEntity QueryBalance(string account, string password)

        /// <summary>
        /// 查询余额
        /// </summary>
        /// <returns></returns>	
        public static RetEntity QueryBalance(string account, string password)
        {
            RetEntity _ret;
            SMSApiBase _sMSApiBase;
            _ret = new RetEntity();
            _ret.IsSuccess = true;

            try
            {
                Dictionary<string, string> _dic = new Dictionary<string, string>();
                _dic.Add("account", account);
                _dic.Add("password", password);

                // Only account and password are sent, using GET.
                _sMSApiBase = new SMSApiBase(SMSApiType.QueryBalance, _dic, RequestMethodType.GET);
                string _rtiStr = _sMSApiBase.Result;
                // Any reply that arrives without an exception leaves IsSuccess true, with the raw
                // text in Status for the caller to interpret.
                _ret.Status = _rtiStr;
            }
            catch (Exception ex)
            {
                _ret.Message = ex.Message;
                _ret.IsSuccess = false;
                log.Error("", ex);
            }
            return _ret;
        }
        #endregion
    }
}
