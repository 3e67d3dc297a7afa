/*
 * Keeps one shared session with a remote file service: a sign-in URL, a token stored by Login and
 * a RestClient bound to one host. Listing, search, upload, link lookup and download all send the
 * stored token, so Login must come first; GetUserInfo alone takes its token as an argument. An
 * upload runs in three steps: precreate with the list of part MD5s, one POST per 4 MiB part, then
 * create. Results go to success and error callbacks. GetDlink finds a file's download link,
 * download fetches it with a plain HttpWebRequest, and the nested classes are the reply shapes
 * RestSharp fills.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RestSharp;
using VPMeetings.Utils;

namespace CalviVel.ViewModels.Document
{
    public partial class BaiduFilesService
    {
        /// <summary>
        /// Stays empty unless the AppCallbackUrl setting exists, in which case the static
        /// constructor copies it in.
        /// </summary>
        private static string appCallbackUrl = string.Empty;
        /// <summary>
        /// Static field initializers run before the static constructor body, so this value is
        /// always replaced there before Url can be read.
        /// </summary>
        private static string url_template =
            @"https://openapi.baidu.com/oauth/2.0/authorize?response_type=token&client_id={0}&scope=netdisk&redirect_uri=http://openapi.baidu.com/oauth/2.0/login_success";
        private string url;
        /// <summary>
        /// Built once in the private constructor; every request reuses it and its base address.
        /// </summary>
        private RestClient client;
        /// <summary>
        /// Null until Login and empty after Logout; HasLogin treats both as signed out.
        /// </summary>
        private string token;

        public string HeadImage { get; set; }

        public string DisplayName { get; set; }

        static BaiduFilesService()
        {
            var callbackUrl = System.Configuration.ConfigurationManager.AppSettings["AppCallbackUrl"];
            if (callbackUrl != null)
            {
                appCallbackUrl = callbackUrl;
            }
            // The sign-in page is the Netdisk stand-in's (FilesService) unless the configuration names one.
            url_template = System.Configuration.ConfigurationManager.AppSettings["BaiduAuthorizeUrl"] ?? FilesService.SignInPageUrl;
        }

        public static string Url { get { return url_template; } }

        /// <summary>
        /// The one shared instance; the constructor is private, so all callers share one token and
        /// one client.
        /// </summary>
        public static BaiduFilesService Instance { get; } = new BaiduFilesService();

        private BaiduFilesService()
        {
            url = "https://pan.baidu.com";
            client = new RestClient(url);

        }

        public bool HasLogin()
        {
            return !string.IsNullOrEmpty(token);
        }

        /// <summary>
        /// Stores the token as given without checking it with the service, so the result is always
        /// true; a bad token shows up only as errors from later calls.
        /// </summary>
        public bool Login(string token)
        {
            this.token = token;
            return true;
        }

        public void Logout()
        {
            token = String.Empty;
        }

        /// <summary>The signed-in user's name and picture (also kept in DisplayName and HeadImage).</summary>
        public UserInfo GetUserInfo(string token)
        {
            // Uses the token argument, not the stored one, so a token can be checked before Login.
            // On a failed reply the display fields keep their old values, and the reply or null is
            // still returned.
            var request = new RestRequest(ApiHelper.UrlUserInfo);
            request.AddQueryParameter(ApiHelper.ArAccessToken, token);
            var info = client.Execute<UserInfo>(request).Data;
            if (info != null && info.errno == 0)
            {
                HeadImage = info.avatar_url;
                DisplayName = info.baidu_name;
            }
            return info;
        }

        /// <summary>
        /// Only errno is read from create's reply; zero means success.
        /// </summary>
        public class CreateInfo
        {
            public int errno { get; set; }
        }

        /// <summary>
        /// Per-part reply; its md5 is compared with the hash computed locally.
        /// </summary>
        public class PartUploadInfo
        {
            public string md5 { get; set; }
            public string request_id { get; set; }
        }

        /// <summary>
        /// uploadid ties the part uploads and the create call together.
        /// </summary>
        public class PreCreateInfo
        {
            public string uploadid { get; set; }
            public List<int> block_list { get; set; }
            public int errno { get; set; }
        }

        public class UserInfo
        {
            public string avatar_url { get; set; }
            public string baidu_name { get; set; }
            public string errmsg { get; set; }
            public int errno { get; set; }
        }

        /// <summary>
        /// Lists a folder by path. The raw response goes to the callback, which must check errno
        /// itself.
        /// </summary>
        public void GetFilesAsync(string path, System.Action<IRestResponse<FileInfo>> callback)
        {
            var request = new RestRequest(ApiHelper.UrlFileList);
            request.AddQueryParameter(ApiHelper.ArAccessToken, token);
            request.AddQueryParameter(ApiHelper.ArPath, path);

            client.ExecuteAsync<FileInfo>(request, callback);
        }

        public void upload(string localfileName, string fileName, System.Action success, System.Action<string> error)
        {
            // fileName is the local file read here. The stream stays open across the async
            // precreate; the callback closes it on each error return and before create.
            var fs = new FileStream(fileName, FileMode.Open);
            const int buffer_count = 4 * 1024 * 1024;
            var buffer = new byte[buffer_count];
            // Ceiling of length over 4 MiB. A 10 MiB file gives 2 with a remainder, so 3 parts of
            // 4, 4 and 2 MiB. An empty file gives 0 parts and an empty block list.
            var maxOffset = fs.Length % buffer_count == 0 ? (int)(fs.Length / buffer_count) : (int)(fs.Length / buffer_count) + 1;
            var md5List = new List<String>();
            for (var offset = 0; offset < maxOffset; offset++)
            {
                var read = fs.Read(buffer, 0, buffer_count);
                // Only the bytes actually read are hashed, so the short last part's MD5 ignores
                // stale bytes left from the previous block.
                var md5 = StringHelper.md5(new MemoryStream(buffer, 0, read));
                md5List.Add(md5);
            }

            // localfileName is the file's Netdisk path; precreate, the parts and create are POSTs.
            var preCreateRequest = new RestRequest(ApiHelper.UrlFilePrecreate, Method.POST);
            preCreateRequest.AddQueryParameter(ApiHelper.ArAccessToken, token);
            preCreateRequest.AddParameter(ApiHelper.ArPath, localfileName);
            preCreateRequest.AddParameter(ApiHelper.ArAutoinit, "1");
            preCreateRequest.AddParameter(ApiHelper.ArIsdir, "0");
            preCreateRequest.AddParameter(ApiHelper.ArRtype, "1");
            preCreateRequest.AddParameter(ApiHelper.ArSize, fs.Length);

            // A JSON array of the part MD5s in file order; create sends the same list again.
            preCreateRequest.AddParameter(ApiHelper.ArBlockList, Json.Serialize(md5List));

            client.ExecuteAsync<PreCreateInfo>(preCreateRequest, response =>
            {
                var info = response.Data;
                // No reply or a nonzero errno ends the upload before any part is sent.
                if (info == null || info.errno != 0)
                {
                    fs.Close();
                    // -2 stands for a missing reply here and in the later error paths.
                    // ApiHelper.ErrorCode turns the code into the message handed to error.
                    error(ApiHelper.ErrorCode(info == null ? -2 : info.errno));
                    return;
                }

                // Rewinds for the second pass, which splits the file exactly as the hashing pass
                // did, so part numbers line up with md5List.
                fs.Position = 0;
                for (var offset = 0; offset < maxOffset; offset++)
                {
                    var read = fs.Read(buffer, 0, buffer_count);
                    // An exact-size copy keeps the last part from carrying leftover bytes of the
                    // shared buffer.
                    var part = new byte[read];
                    Array.Copy(buffer, part, read);

                    var request = new RestRequest(ApiHelper.UrlPcsRest1, Method.POST);
                    request.AddQueryParameter(ApiHelper.ArAccessToken, token);
                    request.AddQueryParameter(ApiHelper.ArMethod, ApiHelper.MdUpload);
                    request.AddQueryParameter(ApiHelper.ArType, "tmpfile");
                    request.AddQueryParameter(ApiHelper.ArPath, localfileName);
                    request.AddQueryParameter(ApiHelper.ArUploadid, info.uploadid);
                    // partseq is the zero-based part index, the same index used into md5List
                    // below.
                    request.AddQueryParameter(ApiHelper.ArPartseq, offset.ToString());
                    request.AddFile("file", part, Path.GetFileName(fileName));

                    // Parts are sent one at a time with blocking calls inside the callback, after
                    // upload itself has returned.
                    var data = client.Execute<PartUploadInfo>(request).Data;
                    if (data == null)
                    {
                        fs.Close();
                        error(ApiHelper.ErrorCode(-2));
                        return;
                    }
                    // The service's MD5 for the part must equal the local one. A mismatch stops
                    // with -6, and create is never called.
                    if (md5List[offset] != data.md5)
                    {
                        fs.Close();
                        error(ApiHelper.ErrorCode(-6));
                        return;
                    }
                }

                // The parts become the file once create names the upload and its block list.
                var createRequest = new RestRequest(ApiHelper.UrlFileCreate, Method.POST);
                createRequest.AddQueryParameter(ApiHelper.ArAccessToken, token);
                createRequest.AddParameter(ApiHelper.ArPath, localfileName);
                // Length is read before the Close below, because a closed FileStream throws on
                // Length.
                createRequest.AddParameter(ApiHelper.ArSize, fs.Length);
                createRequest.AddParameter(ApiHelper.ArIsdir, "0");
                createRequest.AddParameter(ApiHelper.ArRtype, "1");
                createRequest.AddParameter(ApiHelper.ArUploadid, info.uploadid);
                createRequest.AddParameter(ApiHelper.ArBlockList, Json.Serialize(md5List));
                fs.Close();
                // success runs only when create replies with errno 0.
                var created = client.Execute<CreateInfo>(createRequest).Data;
                if (created == null || created.errno != 0)
                {
                    error(ApiHelper.ErrorCode(created == null ? -2 : created.errno));
                    return;
                }
                success();
            });
        }

        /// <summary>
        /// Returns the download link of the first entry in the reply, or null with errorCode set to
        /// the service's errno when errno is nonzero, -2 without a reply and -9 without an entry.
        /// </summary>
        public string GetDlink(string fsId,out int errorCode)
        {
            var request = new RestRequest(ApiHelper.UrlMultimediaFileMetas);
            request.Method = Method.GET;
            request.AddQueryParameter(ApiHelper.ArAccessToken, token);
            request.AddQueryParameter(ApiHelper.ArMethod, ApiHelper.MdFilemetas);
            request.AddQueryParameter(ApiHelper.ArFsid, fsId);
            request.AddQueryParameter(ApiHelper.ArDlink, "2");
            
            var response = client.Execute<GetDlinkResponse>(request);
            var data = response.Data;
            if (data == null || data.errno != 0 || data.list == null || data.list.Count == 0)
            {
                // For example, a reply with errno 0 and an empty list gives -9, errno 5 gives 5,
                // and no parsed reply gives -2.
                errorCode = data == null ? -2 : data.errno != 0 ? data.errno : -9;
                return null;
            }
            errorCode = 0;
            // Only the first entry is used, so one fs id per call is expected.
            return data.list[0].dlink;

        }

        

        /// <summary>
        /// Searches for the text under dir. As with GetFilesAsync, the raw response goes to the
        /// callback unchecked.
        /// </summary>
        public void Search(string searchText, string dir, System.Action<IRestResponse<FileInfo>> callback)
        {
            var request = new RestRequest(ApiHelper.UrlFileSearch);
            request.AddQueryParameter(ApiHelper.ArAccessToken, token);
            request.AddQueryParameter(ApiHelper.ArKey, searchText);
            request.AddQueryParameter(ApiHelper.ArDir, dir);
            client.ExecuteAsync<FileInfo>(request, callback);
        }

        /// <summary>
        /// Downloads the link (with the token) into the file, telling (bytes so far, total) as it
        /// goes; false, after error, when it fails.
        /// </summary>
        public bool download(string dlink, string fileName, System.Action<int, int> progress = null, System.Action<string> error = null)
        {
            try
            {
                // The token is added as one more query parameter: a link that already holds '?'
                // gets '&', otherwise '?'.
                var request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(dlink + (dlink.Contains("?") ? "&" : "?") + ApiHelper.ArAccessToken + "=" + token);
                request.UserAgent = "pan.baidu.com";
                using (var response = request.GetResponse())
                using (var input = response.GetResponseStream())
                using (var output = File.Create(fileName))
                {
                    var buffer = new byte[81920];
                    // ContentLength is -1 when the server sends none, so progress may receive a
                    // total of -1.
                    int total = (int)response.ContentLength, done = 0, read;
                    while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        output.Write(buffer, 0, read);
                        done += read;
                        // Called after each chunk of up to 81920 bytes, so done grows until it
                        // equals total when a length was given.
                        progress?.Invoke(done, total);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any failure reports only the exception message. A file already created stays on
                // disk with whatever part was written.
                error?.Invoke(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Reply shape for listing and search: errno plus the entries. Property names follow the
        /// reply's field names so RestSharp can fill them.
        /// </summary>
        public class FileInfo
        {
            public class BaiduFile
            {
                public string fs_id { get; set; }

                public string path { get; set; }

                public string server_filename { get; set; }

                public long server_mtime { get; set; }

                public int isdir { get; set; }

                public string md5 { get; set; }

                public long size { get; set; }

                public List<ThumbInfo> thumbs { get; set; }

                public class ThumbInfo
                {
                    public string icon { get; set; }
                    public string url1 { get; set; }
                }
            }



            public int errno { get; set; }
            public List<BaiduFile> list { get; set; }
        }

        /// <summary>
        /// Private reply shape for GetDlink; only the first entry's dlink is read.
        /// </summary>
        private class GetDlinkResponse
        {
            public string errmsg { get; set; }
            public int errno { get; set; }
            public List<DlinkFile> list { get; set; }


            public class DlinkFile
            {
                public string dlink { get; set; }
            }
        }
    }
}
