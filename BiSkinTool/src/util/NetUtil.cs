/*
 * Talks to remote HTTP endpoints through a reachability probe, a form-encoded feedback post, a
 * plain GET helper, and an update check that compares the fetched version text with the running
 * application's version. The probe and the GET helper catch every exception and report failure as
 * false or as an empty string. checkUpdate builds on httpGet, so a network error looks the same as
 * finding no update. sendFeedback lets exceptions from its request reach the caller.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using System.Windows.Forms;

namespace BiSkinTool.util
{
    /// <summary>
    /// server availability, feedback and update checks
    /// </summary>
    internal class NetUtil
    {
        public const string SERVER = "http://skin-server.example/web/is/index/";
        public const string FEEDBACK_URL = "http://feedback.example/fb.php";
        public const string UPDATE_URL = "http://skin-server.example/skintool_update.php";

        /// <summary>
        /// Any exception from creating or sending the request yields false, including timeouts and
        /// the error statuses that GetResponse raises as exceptions; the response is closed in
        /// either case.
        /// </summary>
        public static bool checkServerAvailable()
        {
            HttpWebResponse response = null;
            bool available = true;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(SERVER);
                request.Timeout = 3000;
                request.ReadWriteTimeout = 3000;
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (Exception)
            {
                available = false;
            }
            finally
            {
                if (response != null)
                {
                    response.Close();
                }
            }
            return available;
        }

        public static void sendFeedback(string content, string email)
        {
            string text = "布局工具：" + content;
            Encoding encoding = Encoding.GetEncoding("utf-8");

            // Each name and value is URL-encoded as UTF-8, which leaves only ASCII characters, so
            // the ASCII byte conversion below loses nothing; tel is always sent empty.
            string postData = HttpUtility.UrlEncode("content", encoding) + "=" + HttpUtility.UrlEncode(text, encoding)
                + "&" + HttpUtility.UrlEncode("tel", encoding) + "=" + HttpUtility.UrlEncode("", encoding)
                + "&" + HttpUtility.UrlEncode("email", encoding) + "=" + HttpUtility.UrlEncode(email, encoding);
            byte[] data = Encoding.ASCII.GetBytes(postData);

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(FEEDBACK_URL);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            request.ContentLength = data.Length;
            using (Stream requestStream = request.GetRequestStream())
            {
                requestStream.Write(data, 0, data.Length);
            }

            // The reply body is only logged, and its content does not change the outcome.
            using (WebResponse response = request.GetResponse())
            {
                Stream responseStream = response.GetResponseStream();
                StreamReader reader = new StreamReader(responseStream, encoding);
                string result = reader.ReadToEnd();
                reader.Close();
                responseStream.Close();
                Log.d("feedback response:" + result);
            }
        }

        public static string httpGet(string url)
        {
            // Starts empty so that any failure returns an empty string, which callers cannot tell
            // apart from an empty response body.
            string result = "";
            HttpWebResponse response = null;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Timeout = 3000;
                request.ReadWriteTimeout = 3000;
                request.Method = "GET";
                response = (HttpWebResponse)request.GetResponse();
                StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
                result = reader.ReadToEnd();
                reader.Close();
            }
            catch (Exception)
            {
            }
            finally
            {
                if (response != null)
                {
                    response.Close();
                }
            }
            return result;
        }

        public static void checkUpdate(bool showInfo)
        {
            string latest = httpGet(UPDATE_URL);
            bool hasUpdate = false;
            if (latest != "")
            {
                // The version strings are split on dots and compared part by part only when both
                // have the same number of parts. For example, 1.2.10 against 1.2.9 finds 10
                // greater than 9 at the third part and reports an update, while 1.3 against 1.2.9
                // has unequal lengths and reports none.
                string[] latestParts = latest.Split(new char[] { '.' });
                string current = Application.ProductVersion;
                string[] currentParts = current.Split(new char[] { '.' });
                if (latestParts.Length == currentParts.Length)
                {
                    for (int i = 0; i < latestParts.Length; i++)
                    {
                        // The first part where the numbers differ decides the result; a part that
                        // fails to parse is skipped and the next part is compared.
                        try
                        {
                            int latestNumber = int.Parse(latestParts[i]);
                            int currentNumber = int.Parse(currentParts[i]);
                            if (latestNumber > currentNumber)
                            {
                                hasUpdate = true;
                                break;
                            }
                            if (latestNumber < currentNumber)
                            {
                                break;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }

            if (hasUpdate)
            {
                MessageBox.Show("软件有新版本，请到官网下载。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // showInfo only controls whether the no-update message appears; the new-version
            // message is shown regardless.
            if (showInfo)
            {
                MessageBox.Show("没有可用的软件更新。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
    }
}
