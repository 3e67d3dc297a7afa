using System;
using System.IO;
using global::VBoard.Helpers;
using Xunit;

namespace CalviVel.Tests.Menu
{
    // The login window's calls, in its order, on the sign-in stand-in (the login view model is a
    // WPF class and does not load under Mono).
    public class SignInTests : IDisposable
    {
        private readonly string users = Path.Combine(Path.GetTempPath(), "signin-" + Guid.NewGuid().ToString("N") + ".json");
        private readonly RequestHelper service;

        public SignInTests()
        {
            this.service = new RequestHelper(this.users);
        }

        public void Dispose()
        {
            File.Delete(this.users);
        }

        private SignInResponse Call(Action<Action<SignInResponse>> request)
        {
            SignInResponse answer = null;
            request(r => answer = r);
            return answer;
        }

        private void Register(string phone, string account, string password)
        {
            Assert.True(this.Call(cb => this.service.RequestValidateCode(phone, cb)).IsValid);                      // 获取验证码
            Assert.True(this.Call(cb => this.service.CheckVeriCode(phone, RequestHelper.VerificationCode, cb)).IsValid); // 下一步
            Assert.Equal(0, this.Call(cb => this.service.RequestIsValidatedMobilePhone(phone, cb)).Code);
            Assert.True(this.Call(cb => this.service.UserLoginNameRegist(phone, RequestHelper.VerificationCode, account, password, "Nick", cb)).Success); // 保存
        }

        [Fact]
        public void ARegisteredUserLogsInByAccountOrPhone()
        {
            this.Register("13800000001", "Teacher", "secret1");

            Assert.True(this.Call(cb => this.service.CreateSession("VB129", "teacher", "secret1", cb)).IsValid);
            Assert.Equal("Nick", this.service.Configuration.NickName);
            Assert.True(this.Call(cb => new RequestHelper(this.users).CreateSession("VB129", "13800000001", "secret1", cb)).IsValid);
            Assert.Equal(84, this.Call(cb => this.service.RequestIsValidatedMobilePhone("13800000001", cb)).Code);
        }

        [Fact]
        public void AWrongPasswordOrAnUnknownUserIsRefused()
        {
            this.Register("13800000002", "student", "secret2");

            var wrong = this.Call(cb => this.service.CreateSession("VB129", "student", "secret3", cb));
            Assert.False(wrong.IsValid);
            Assert.Null(this.service.Configuration);
            Assert.False(this.Call(cb => this.service.CreateSession("VB129", "nobody", "secret2", cb)).IsValid);
        }

        [Fact]
        public void RegisteringNeedsTheCodeSentToThatPhone()
        {
            Assert.Equal(80, this.Call(cb => this.service.RequestValidateCode("2380000000", cb)).Code);
            Assert.False(this.Call(cb => this.service.CheckVeriCode("13800000003", RequestHelper.VerificationCode, cb)).IsValid);
            Assert.False(this.Call(cb => this.service.UserLoginNameRegist("13800000003", RequestHelper.VerificationCode, "a", "p", "n", cb)).Success);

            this.Register("13800000003", "first", "p1");
            var again = this.Call(cb => this.service.UserLoginNameRegist("13800000003", RequestHelper.VerificationCode, "second", "p2", "n", cb));
            Assert.False(again.Success);
            Assert.Equal("手机号已注册", again.Description);
        }
    }
}
