namespace InkPad.Protocol
{
    /// <summary>The numbers of the account service's requests (the profile screen's).</summary>
    public static class Define
    {
        /// <summary>Send a verification code to the phone.</summary>
        public const int RP_OA_AccountProfileSMS = 0x0501;

        /// <summary>Send a verification code to the e-mail address.</summary>
        public const int RP_OA_AccountProfileEmail = 0x0502;

        /// <summary>Update the user's own nickname, phone, e-mail or password.</summary>
        public const int RP_OA_UserSelfInfoUpdate = 0x0503;
    }
}
