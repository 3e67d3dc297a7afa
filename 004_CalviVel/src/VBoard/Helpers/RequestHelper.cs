/*
 * Keeps sign-in, registration and profile data in a JSON file of users and answers each request by
 * calling its callback before returning. Every read goes through Load, which rereads the file.
 * Every write rewrites the whole list while holding locker. A verification code counts only for a
 * phone that first passed RequestValidateCode, and only when it equals VerificationCode.
 * CreateSession fills Configuration. UpdateUser and CheckPassword act on that open session's
 * account, so they belong after a successful sign-in.
 */
namespace VBoard.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;
    using System.Text.RegularExpressions;
    using Newtonsoft.Json;
    using VBoard.Cylanex.RR;

    /// <summary>The answer to a sign-in request (each request fills the fields it has).</summary>
    public class SignInResponse
    {
        /// <summary>
        /// The sign-in, code and phone checks set this; registration sets only Success.
        /// </summary>
        public bool IsValid { get; set; }

        public bool Success { get; set; }

        /// <summary>0 when accepted; 80 a malformed phone; 84 a phone already registered; 1 refused.</summary>
        public int Code { get; set; }

        public string Description { get; set; }
    }

    /// <summary>The open session: who signed in, to which product.</summary>
    public class SessionConfiguration
    {
        public string Product { get; set; }

        public string Account { get; set; }

        public string Mobile { get; set; }

        public string NickName { get; set; }

        public string Mail { get; set; }

        public string SessionID { get; set; }
    }

    public class RequestHelper
    {
        public const string VerificationCode = "1234";

        /// <summary>
        /// The users file; every read and write goes to this one path.
        /// </summary>
        private readonly string path;
        private readonly object locker = new object();
        /// <summary>
        /// The phones that asked for a code during this run. It is held only in memory and never
        /// emptied, so a code stays accepted until the program exits.
        /// </summary>
        private readonly HashSet<string> codesSent = new HashSet<string>();

        /// <summary>
        /// The shared instance uses SignIn.json in the program's base directory; the internal
        /// constructor allows another file.
        /// </summary>
        public static RequestHelper Instance { get; } = new RequestHelper(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SignIn.json"));

        internal RequestHelper(string path)
        {
            this.path = path;
        }

        /// <summary>The open session; null when none is open.</summary>
        public SessionConfiguration Configuration { get; private set; }

        /// <summary>The last answer of SubmitWithLevel.</summary>
        public IDictionary<string, string> Responses { get; private set; }

        /// <summary>Opens a session for an account (by its name or phone) and its password.</summary>
        public void CreateSession(string product, string user, string password, Action<SignInResponse> callback)
        {
            // The user may give either the account, matched ignoring case, or the exact phone; the
            // first match in the file wins.
            var found = this.FindUser(user);
            // An unknown user and a wrong password get the same answer, code 1.
            if (found == null || found.PasswordHash != Hash(password))
            {
                callback(new SignInResponse { IsValid = false, Code = 1, Description = "账号或密码错误" });
                return;
            }
            // Any open session is replaced. The "N" format gives 32 hex digits with no hyphens.
            this.Configuration = new SessionConfiguration
            {
                Product = product,
                Account = found.Account,
                Mobile = found.Mobile,
                NickName = found.NickName,
                Mail = found.Mail,
                SessionID = Guid.NewGuid().ToString("N"),
            };
            callback(new SignInResponse { IsValid = true, Success = true, Code = 0 });
        }

        public void CloseSession()
        {
            this.Configuration = null;
        }

        /// <summary>Sends the verification code to a phone (1 and ten more digits).</summary>
        public void RequestValidateCode(string phone, Action<SignInResponse> callback)
        {
            // "12345678901" passes (a 1 and ten digits); "1234567890" has one digit too few and
            // gets code 80.
            if (!IsPhone(phone))
            {
                callback(new SignInResponse { IsValid = false, Code = 80, Description = "手机号不符合格式" });
                return;
            }
            lock (this.locker)
            {
                // Asking twice for the same phone leaves one entry.
                this.codesSent.Add(phone);
            }
            callback(new SignInResponse { IsValid = true, Success = true, Code = 0 });
        }

        /// <summary>Valid when the phone asked for a code and the code is the one sent.</summary>
        public void CheckVeriCode(string phone, string code, Action<SignInResponse> callback)
        {
            // Only IsValid is set; Code stays 0 either way.
            callback(new SignInResponse { IsValid = this.CodeMatches(phone, code) });
        }

        /// <summary>Code 84 when the phone belongs to a registered user.</summary>
        public void RequestIsValidatedMobilePhone(string phone, Action<SignInResponse> callback)
        {
            // The phone must match exactly.
            var taken = this.Load().Any(u => u.Mobile == phone);
            callback(new SignInResponse { IsValid = !taken, Code = taken ? 84 : 0 });
        }

        /// <summary>Registers a user with the phone's verification code.</summary>
        public void UserLoginNameRegist(string phone, string code, string account, string password, string nickName, Action<SignInResponse> callback)
        {
            // The read, the checks and the write share one lock, so two registrations cannot both
            // pass the checks and then overwrite each other's list.
            lock (this.locker)
            {
                var users = this.Load();
                string refused = null;
                // The checks run in order (code, phone, account) and the first failure is
                // reported; "Bob" is refused when "bob" exists.
                if (!this.CodeMatches(phone, code))
                    refused = "验证码错误";
                else if (users.Any(u => u.Mobile == phone))
                    refused = "手机号已注册";
                else if (users.Any(u => string.Equals(u.Account, account, StringComparison.OrdinalIgnoreCase)))
                    refused = "账号已存在";
                if (refused != null)
                {
                    callback(new SignInResponse { Success = false, Description = refused });
                    return;
                }
                // Mail starts null. Only the hash of the password is kept.
                users.Add(new User { Account = account, Mobile = phone, NickName = nickName, PasswordHash = Hash(password) });
                File.WriteAllText(this.path, JsonConvert.SerializeObject(users, Formatting.Indented));
            }
            // The callback runs after the lock is released.
            callback(new SignInResponse { Success = true });
        }

        /// <summary>
        /// Keeps the signed-in user's nickname, phone and e-mail, and the new password when one is
        /// given, for the next sign-in.
        /// </summary>
        public void UpdateUser(string nickName, string mobile, string mail, string password)
        {
            lock (this.locker)
            {
                var users = this.Load();
                // This needs an open session whose account is in the file, because First throws
                // otherwise; unlike FindUser, the account match here is case-sensitive.
                var found = users.First(u => u.Account == this.Configuration.Account);
                found.NickName = nickName;
                found.Mobile = mobile;
                found.Mail = mail;
                // A null password keeps the old hash. The open Configuration keeps its old
                // nickname, phone and mail until the next CreateSession.
                if (password != null)
                    found.PasswordHash = Hash(password);
                File.WriteAllText(this.path, JsonConvert.SerializeObject(users, Formatting.Indented));
            }
        }

        /// <summary>True when the password is the signed-in user's own.</summary>
        public bool CheckPassword(string password)
        {
            // With no open session, the answer is false.
            var found = this.Configuration == null ? null : this.FindUser(this.Configuration.Account);
            return found != null && found.PasswordHash == Hash(password);
        }

        /// <summary>A third-party sign-in (WeChat); this stand-in refuses it.</summary>
        public void SubmitWithLevel(SignInKind kind, int level, string data, string extra, Action<IDictionary<string, string>> callback)
        {
            // Every call, whatever its arguments, stores and returns a single entry whose verdict
            // is Fail.
            this.Responses = new Dictionary<string, string> { { TitleStandard.ValkongName, Key.Fail.ToString() } };
            callback(this.Responses);
        }

        #region users

        private class User
        {
            public string Account { get; set; }

            public string Mobile { get; set; }

            public string NickName { get; set; }

            public string Mail { get; set; }

            public string PasswordHash { get; set; }
        }

        private List<User> Load()
        {
            // A missing file or a file holding JSON null both give an empty list.
            return File.Exists(this.path)
                ? JsonConvert.DeserializeObject<List<User>>(File.ReadAllText(this.path)) ?? new List<User>()
                : new List<User>();
        }

        private User FindUser(string user)
        {
            return this.Load().FirstOrDefault(u => string.Equals(u.Account, user, StringComparison.OrdinalIgnoreCase) || u.Mobile == user);
        }

        private bool CodeMatches(string phone, string code)
        {
            // codesSent is a plain HashSet that RequestValidateCode also writes to, so every
            // access goes under the same lock.
            lock (this.locker)
            {
                // The phone must have asked for a code; the code itself is the same for every
                // phone.
                return phone != null && this.codesSent.Contains(phone) && code == VerificationCode;
            }
        }

        private static bool IsPhone(string phone)
        {
            // The anchors make the whole string match, so no spaces or country prefix are allowed.
            return phone != null && Regex.IsMatch(phone, @"^1[0-9]{10}$");
        }

        private static string Hash(string password)
        {
            using (var sha = SHA256.Create())
            {
                // A null password hashes like "", and the 32-byte digest becomes 44 Base64
                // characters.
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(password ?? string.Empty)));
            }
        }

        #endregion
    }
}
