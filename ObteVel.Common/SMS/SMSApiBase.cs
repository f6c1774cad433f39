/*
 * Builds a form-urlencoded request from key/value pairs, picks an endpoint by API type and sends
 * the request as soon as the object is constructed. The raw response text is kept in Result. The
 * constructor runs its steps in a fixed order: method, then URL, then body, then the call. Because
 * of this, Result is filled once construction finishes, and any exception from the HTTP helper
 * propagates out of the constructor.
 */
using System;
using System.Collections.Generic;

namespace ObteVel.Common.SMS
{
    public class SMSApiBase
    {
        public string RequestString { get; set; }

        public string Result { get; set; }

        public string ContentType
        {
            get
            {
                return "application/x-www-form-urlencoded;charset=utf-8";
            }
        }

        public string RequestUrl
        {
            get;
            set;
        }

        public string RequestMethod
        {
            get;
            set;
        }

        public string SendRequest()
        {
            // Stores the response on the instance as well as returning it, so callers of the
            // constructor can read Result afterwards.
            Result = HttpWebUtility.WebRequestUTF8(RequestUrl, ContentType, RequestString, 10000, RequestMethod);
            return Result;
        }

        public SMSApiBase(SMSApiType _apiType, Dictionary<string, string> _dic, RequestMethodType requestMethodType)
        {
            // The enum member's name becomes the method text, so POST yields "POST".
            RequestMethod = requestMethodType.ToString();
            RequestUrl = GetApiUrl(_apiType);
            RequestString = GetRequestString(_dic);
            SendRequest();
        }
     
        /// <summary>
        /// Only values are URL-encoded, not keys. For example, account=a and content "hi there"
        /// give "account=a&amp;content=hi+there". An empty dictionary yields an empty string.
        /// </summary>
        public string GetRequestString(Dictionary<string, string> _dic)
        {
            string _rti = "";
            foreach (KeyValuePair<string, string> _key in _dic)
            {
                _rti += _key.Key + "=" + System.Web.HttpUtility.UrlEncode(_key.Value) + "&";
            }
            // Removes the separator left after the last pair.
            return _rti.TrimEnd('&');
        }
       
        public string GetApiUrl(SMSApiType _apiType)
        {
            string _rti = "";
            switch (_apiType)
            {
                case SMSApiType.SendSingleMsg:
                    _rti = "http://sms.example/SendSMS";
                    break;
                case SMSApiType.SendMassMsg:
                    _rti = "http://sms.example/SendMSM";
                    break;
                case SMSApiType.QueryBalance:
                    _rti = "http://sms.example/QueryBalance";
                    break;
                // Any type not listed falls back to the single-send endpoint.
                default:
                    _rti = "http://sms.example/SendSMS";
                    break;
            }
            return _rti;
        }  
    
    }
}
