/*
 * Registers a fresh account under a random phone number, signs in, then posts a self-info update
 * that sets a new password, first with a wrong current password and then with the right one, and
 * checks which password the next sign-in accepts. Each step reads its result from a variable set
 * in a callback right after the call, so these calls must run their callbacks before returning.
 * Dispose ends the session, resets the cached user info and deletes SignIn.json from the test
 * folder, so no test starts from another's sign-in.
 */
using System;
using System.IO;
using global::InkPad.Protocol.RR;
using global::VBoard.Helpers;
using global::VPCommonTool;
using Xunit;

namespace CalviVel.Tests.Menu
{
    // The profile screen's password change (the request ProfileDetailViewModel.ChangePassword posts,
    // refused without the current password), then the login window's sign-in, both on the program's
    // own stand-ins (the view models are WPF classes and do not load under Mono).
    public class ProfileTests : IDisposable
    {
        private readonly RequestHelper signIn = RequestHelper.Instance;

        public void Dispose()
        {
            this.signIn.CloseSession();
            ApplicationLibrary.Instance.UserInfo.Reset();
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SignIn.json"));
        }

        private SignInResponse Login(string user, string password)
        {
            SignInResponse answer = null;
            // Returns null unless CreateSession calls back before it returns.
            this.signIn.CreateSession("VB129", user, password, r => answer = r);
            return answer;
        }

        [Fact]
        public void AChangedPasswordIsTheOneTheNextLoginTakes()
        {
            // Next excludes its upper bound, so this gives an 11-digit number from 13910000000 to
            // 13999999998 and so a new user on most runs.
            var phone = "139" + new Random().Next(10000000, 99999999);
            this.signIn.RequestValidateCode(phone, r => { });
            this.signIn.UserLoginNameRegist(phone, RequestHelper.VerificationCode, "profile" + phone, "secret-1", "Nick", r => Assert.True(r.Success));
            Assert.True(this.Login(phone, "secret-1").IsValid);
            ApplicationLibrary.Instance.UserInfo.Reset();

            var user = ApplicationLibrary.Instance.UserInfo.Value;
            ServiceResponse answer = null;
            Action<string> change = current => ServiceHandlerHelper.PostServiceRequest(DEFINE.RR_CRI(global::InkPad.Protocol.Define.RP_OA_UserSelfInfoUpdate,
                user.ClientDevice, user.Device, user.ProductType, user.OSVersion, user.Nickname, user.Mobile,
                "secret-2", user.SessionID, DEFINE.ERROR_ID, user.Mail, user.EmailSMSValue, r => answer = r, DEFINE.RR_OfflineCallHandler, current));
            change("not-the-password");
            Assert.False(answer.Success);
            change("secret-1");
            Assert.True(answer.Success);
            this.signIn.CloseSession();

            Assert.False(this.Login(phone, "secret-1").IsValid);
            Assert.True(this.Login(phone, "secret-2").IsValid);
            Assert.Equal("Nick", this.signIn.Configuration.NickName);
        }
    }
}
