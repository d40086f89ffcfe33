/*
 * Posts a string to a REST endpoint as a form-encoded body and wraps the reply in a RestResponse.
 * Set Endpoint first; PostString appends the action to it, writes the body and reads the whole
 * reply. It reports failures as Status.Exception with the exception text instead of throwing.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using JalvoTra.Framework.Serialization;

namespace JalvoTra.Framework.Networking
{
    /// <summary>
    /// Provides the methods and properties to support interaction with a Rest WebService.
    /// </summary>
    public class RestService : IRestService
    {
        private static readonly ILog _logger = LogManager.GetLogger(typeof(RestService));

        /// <summary>
        /// Gets or sets the endpoint for the Rest WebService.
        /// </summary>
        public string Endpoint { get; set; }

        public RestResponse PostString(string action, string request)
        {
            var result = new RestResponse();

            try
            {
                // create request
                var uriString = Endpoint + action;
                // Endpoint and action are joined with no separator, so one of them must carry the
                // slash. A bad URI, a network failure or an error HTTP status all land in the
                // catch below.
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(uriString);
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";

                // post the request
                Byte[] byteArray = Encoding.UTF8.GetBytes("=" + WebUtility.UrlEncode(request));
                // This counts the UTF-8 bytes of the encoded body. For example, the request "a b"
                // becomes "=a+b", which is four bytes.
                httpWebRequest.ContentLength = byteArray.Length;
                using (Stream webStream = httpWebRequest.GetRequestStream())
                {
                    webStream.Write(byteArray, 0, byteArray.Length);
                    webStream.Flush();
                }

                // get the response
                using (WebResponse webResponse = httpWebRequest.GetResponse())
                {
                    using (StreamReader sr = new StreamReader(webResponse.GetResponseStream()))
                    {
                        result.Status = Status.Success;
                        // Trim strips every leading and trailing double quote, so a quoted reply
                        // "ok" yields ok.
                        result.Message = sr.ReadToEnd().Trim('"');
                    }
                }
            }
            catch(Exception ex)
            {
                result.Status = Status.Exception;
                result.Message = ex.ToString();
                _logger.Error(ex);
            }

            return result;
        }
    }
}
