using PelneZa;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Panorama.Core;
using System.Net.Http;
using System.Net;
using Panorama.Core.Modules.P2P;
using Panorama.Core.Util;
using static Panorama.API.PanoramaAPI;
using System.Windows;

namespace Panorama.API
{
    public partial class PersonalPanorama : IPanorama
    {
        private Task<WebResult> GetWebRequest(string url)
        {
            return Task.Run(async () =>
            {
                try
                {
                    // Stays null unless the status is a success, so a failed status returns null
                    // after the message box.
                    WebResult jsonObject = null;
                    HttpClient httpClient = new HttpClient();
                    httpClient.Timeout = TimeSpan.FromSeconds(30);
                    httpClient.DefaultRequestHeaders.Add("User-Agent", PUser.PanoramaUserAgent);
                    HttpRequestMessage httpRequestMessage = new HttpRequestMessage(HttpMethod.Get, $"http://{PUser.UserPanoramaInfo.PanoramaServer}{url}");
                    // The GET carries an empty string body.
                    httpRequestMessage.Content = new StringContent("");
                    httpRequestMessage.Headers.Add("Authorization", "Bearer " + PUser.UserPanoramaInfo.token);
                    var response = await httpClient.SendAsync(httpRequestMessage);
                    // Only codes 200–299 count as success; any other code shows the login-failed
                    // message.
                    if (response.IsSuccessStatusCode)
                    {
                        string responseContent = await response.Content.ReadAsStringAsync();

                        // A body that JsonDeserialize cannot handle either gives whatever it
                        // returns or throws into the catch below.
                        jsonObject = JsonHelper.JsonDeserialize<WebResult>(responseContent);
                    }
                    else
                        MessageBox.Show((string)Application.Current.FindResource("Message_LoginFailed"), (string)Application.Current.FindResource("Message_AttentionTip"), MessageBoxButton.OK);
                    return jsonObject;
                }
                catch (Exception e)
                {
                    // Timeouts after 30 seconds, connection errors and deserialization errors all
                    // end here, and the full exception text is shown to the user.
                    MessageBox.Show(e.ToString(), (string)Application.Current.FindResource("Message_AttentionTip"), MessageBoxButton.OK);
                    return null;
                }
            });
        }

        /// <summary>
        /// Same flow as GetWebRequest, but sends param as a JSON body with PUT and reports a bad
        /// status with the file-upload-failed message.
        /// </summary>
        private Task<WebResult> PutWebRequest(string url, Dictionary<string, string> param)
        {
            return Task.Run(async () =>
            {
                try
                {
                    WebResult jsonObject = null;
                    HttpClient httpClient = new HttpClient();
                    httpClient.Timeout = TimeSpan.FromSeconds(30);
                    httpClient.DefaultRequestHeaders.Add("User-Agent", PUser.PanoramaUserAgent);
                    HttpRequestMessage httpRequestMessage = new HttpRequestMessage(HttpMethod.Put, $"http://{PUser.UserPanoramaInfo.PanoramaServer}{url}");
                    // StringContent built from a string alone is sent as text/plain in UTF-8, not
                    // as application/json.
                    httpRequestMessage.Content = new StringContent(JsonHelper.JsonSerializer(param));
                    httpRequestMessage.Headers.Add("Authorization", "Bearer " + PUser.UserPanoramaInfo.token);
                    var response = await httpClient.SendAsync(httpRequestMessage);
                    if (response.IsSuccessStatusCode)
                    {
                        string responseContent = await response.Content.ReadAsStringAsync();

                        jsonObject = JsonHelper.JsonDeserialize<WebResult>(responseContent);
                    }
                    else
                        MessageBox.Show((string)Application.Current.FindResource("Message_FileUploadFailed"), (string)Application.Current.FindResource("Message_AttentionTip"), MessageBoxButton.OK);
                    return jsonObject;
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.ToString(), (string)Application.Current.FindResource("Message_AttentionTip"), MessageBoxButton.OK);
                    return null;
                }
            });
        }

        /// <summary>
        /// Same flow as PutWebRequest but with POST; values are typed as object so non-string
        /// values can be serialized, and a bad status shows the request-failed message.
        /// </summary>
        private Task<WebResult> PostWebRequest(string url, Dictionary<string,object> inparam)
        {
            return Task.Run(async () =>
            {
                try
                {
                    WebResult jsonObject = null;
                    HttpClient httpClient = new HttpClient();
                    httpClient.Timeout = TimeSpan.FromSeconds(30);
                    httpClient.DefaultRequestHeaders.Add("User-Agent", PUser.PanoramaUserAgent);
                    HttpRequestMessage httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, $"http://{PUser.UserPanoramaInfo.PanoramaServer}{url}");
                    httpRequestMessage.Content = new StringContent(JsonHelper.JsonSerializer(inparam));
                    httpRequestMessage.Headers.Add("Authorization", "Bearer " + PUser.UserPanoramaInfo.token);
                    var response = await httpClient.SendAsync(httpRequestMessage);
                    if (response.IsSuccessStatusCode)
                    {
                        string responseContent = await response.Content.ReadAsStringAsync();

                        jsonObject = JsonHelper.JsonDeserialize<WebResult>(responseContent);
                    }
                    else
                        MessageBox.Show((string)Application.Current.FindResource("Message_RequestFailed"), (string)Application.Current.FindResource("Message_AttentionTip"), MessageBoxButton.OK);
                    return jsonObject;
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.ToString(), (string)Application.Current.FindResource("Message_AttentionTip"), MessageBoxButton.OK);
                    return null;
                }
            });
        }
    }
}
