/*
 * Sends RestSharp requests and turns their outcomes into Response objects. Synchronous calls block
 * for up to 30 seconds, and the asynchronous call hands its result to a callback. The ops client
 * is built once in the constructor, and AccessToken is kept here for callers to read into their
 * own requests. A timeout, or an "Unauthorized" body in the synchronous Invoke, queues
 * TriggerAccountHasLoggedIn on the WPF dispatcher. That handler shuts down from the login screen,
 * leaves the meeting and raises DisconnectToServer, or restarts the app.
 */
#region

using System;
using System.Net;
using System.Windows;
using log4net;
using RestSharp;
using VBoard.Enums;
using VBoard.Model;
using VBoard.OmConnect;
using VBoard.View;
using VBoard.View.Meeting;
using CalviVel.Views.Menu;
using CalviVel.ViewModels.Menu;

#endregion

namespace CalviVel.Utility
{
    public class ActionInvoker : IDisposable
    {
        private string _serverAddress;

        private RestClient client;

        private RestClient opsclient;

        private bool disposed;

        private string _opsServerAddress;

        private string _appVersion;

        /// <summary>
        /// Holds the token passed to SetToken; the feedback submission reads it into its "token"
        /// request header.
        /// </summary>
        internal string AccessToken { get; set; }

        public ActionInvoker()
        {
            // The ops server (the meeting service's REST side) comes from the settings.
            _opsServerAddress = System.Configuration.ConfigurationManager.AppSettings["OpsServerAddress"];
            // With no address configured, opsclient stays null and OpsUrl stays unset.
            if (!string.IsNullOrEmpty(_opsServerAddress))
            {
                OpsUrl = _opsServerAddress;
                opsclient = new RestClient(_opsServerAddress);
            }
        }

        public void SetToken(string token)
        {
            AccessToken = token;
        }

        /// <summary>
        /// Blocks the calling thread until the ops request finishes or 30000 ms pass. A timeout
        /// returns a Response with Code and StatusCode 0 and an ErrorInfo hint, and HTTP 200
        /// returns the deserialized body. Any other status, a 404 or 401 included, comes back as
        /// StatusCode 500 with the transport exception as Data.
        /// </summary>
        public Response OPSInvoke(IRestRequest request)
        {
            var task = opsclient.ExecuteTaskAsync<Response>(request);

            if (!task.Wait(30000))
            {
                return new Response
                {
                    Data = new ErrorInfo(
                        ErrorHintSet.Get(108900, "请检查网络是否通畅"), string.Empty),
                    Code = 0,
                    StatusCode = 0
                };
            }
            var restResponse = task.Result;
            if (restResponse.StatusCode == HttpStatusCode.OK)
            {
                return restResponse.Data;
            }
            return new Response
            {
                StatusCode = 500,
                Data = restResponse.ErrorException
            };
        }

        /// <summary>
        /// Uses the same 30-second blocking wait as OPSInvoke, but on the main client. It does no
        /// status check and returns the deserialized body as it is.
        /// </summary>
        public Response Invoke(IRestRequest request)
        {
            var response = client.ExecuteTaskAsync<Response>(request);
            if (!response.Wait(30000))
            {
                return new Response
                {
                    Data = new ErrorInfo(
                        ErrorHintSet.Get(108900, "请检查网络是否通畅"), string.Empty),
                    Code = 0,
                    StatusCode = 0
                };
            }
            var restResponse = response.Result;

            // A transport timeout, or the text "Unauthorized" anywhere in the body, is treated as
            // a lost session. The handler is queued with BeginInvoke because it touches windows
            // and Application state, and the response is still returned to the caller.
            if (restResponse.ErrorException is TimeoutException||
                restResponse.Content.Contains("Unauthorized"))
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(TriggerAccountHasLoggedIn));
            }
            return restResponse.Data;
        }

        /// <summary>
        /// RestSharp calls the lambda once the request finishes. The callback always gets a
        /// non-null Response: a 404 becomes StatusCode 404 with an ErrorInfo, and a body gets the
        /// real HTTP status copied in. A missing body becomes StatusCode 500 carrying the
        /// exception, so a 200 with a parsable body arrives with StatusCode 200.
        /// </summary>
        public void Invoke(IRestRequest request, Action<Response> callback = null)
        {
            var handler = client.ExecuteAsync<Response>(request,
                (restResponse, handler1) =>
                {
                    if (restResponse.ErrorException is TimeoutException)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(TriggerAccountHasLoggedIn));
                    }
                    Response response;
                    if (restResponse.StatusCode == HttpStatusCode.NotFound)
                    {
                        response = new Response
                        {
                            StatusCode = 404,
                            Data = new ErrorInfo("连接超时", string.Empty)
                        };
                    }
                    else
                    {
                        response = restResponse.Data;
                    }
                    if (response != null)
                    {
                        response.StatusCode = (int)restResponse.StatusCode;
                    }
                    else
                    {
                        response = new Response
                        {
                            StatusCode = 500,
                            Data = restResponse.ErrorException
                        };
                    }
                    // The callback defaults to null, and in that case the built response is simply
                    // dropped.
                    var callbackCache = callback;
                    if (callbackCache != null)
                    {
                        callbackCache(response);
                    }
                });
        }

        /// <summary>
        /// Reacts to a lost session according to where the user is. On the login screen it sets
        /// StopMask and shuts the app down. Otherwise, unless the user has already logged out, it
        /// leaves a started meeting board or cancels operations on the main meeting window. With no
        /// main window it restarts the application instead.
        /// </summary>
        private void TriggerAccountHasLoggedIn()
        {
            if (LoginView.Current != null)
            {
                LoginViewModel.StopMask = true;
                if (Application.Current != null)
                    Application.Current.Shutdown();
            }
            else if (!(RuntimeContext.User.LogOut))
            {
                LoginViewModel.LogDown = false;
                if (Application.Current != null)
                {
                    if (Application.Current.MainWindow != null)
                    {
                        if (Application.Current.MainWindow is WindowMeetingboard && (Application.Current.MainWindow as WindowMeetingboard).IsStartedMeeting)
                        {
                            (Application.Current.MainWindow as WindowMeetingboard).QuitMeeting();
                        }
                        else if (Application.Current.MainWindow is WindowMeetingMain)
                        {
                            (Application.Current.MainWindow as WindowMeetingMain).PwBoardClient.OnCancelOperations();
                        }
                        // Setting LogOut makes later failures skip the else-if branch, so several
                        // requests failing together trigger the meeting exit and disconnect once.
                        RuntimeContext.User.LogOut = true;
                        LoginViewModel.LogDown = false;
                        // Queued rather than called directly, so DisconnectToServer is raised
                        // after the current dispatcher work completes.
                        Application.Current.Dispatcher.BeginInvoke(new Action(TriggerDisconnectServer));
                        return;
                    }
                    WindowMain.ExitApplication(ExitModeEnum.Restart);
                }
            }
        }

        private void TriggerDisconnectServer()
        {
            VBoard.View.Meeting.EventManager.TriggerUIEvent(VBoard.View.Meeting.EventManager.MeetingBoardWindow, null, "DisconnectToServer");
        }

        /// <summary>
        /// Only sets the disposed flag; neither REST client is released here.
        /// </summary>
        public void Dispose()
        {
            disposed = true;
        }

        public string BaseUrl { get; private set; }

        public string OpsUrl { get; private set; }
    }
}
