namespace VBoard.Local
{
    using CalviVel.ViewModels.Document;
    using CalviVel.Views.Document;

    public partial class LocalDataProvider
    {
        private QRShareViewModel qrShare;
        private AddOnBrowser qrPlugin;

        /// <summary>The one QR share model.</summary>
        public QRShareViewModel QRShare
        {
            get { return this.qrShare ?? (this.qrShare = new QRShareViewModel()); }
        }

        /// <summary>The plug-in of that name (the QR share); null for a name no plug-in has.</summary>
        public object GetPlugViewModel(string name)
        {
            if (name != Constants.CNT_NAME_QRCODE)
            {
                return null;
            }
            return this.qrPlugin ?? (this.qrPlugin = new AddOnBrowser(new QRShareView()));
        }
    }
}
