namespace VBoard.Controllers
{
    using System.Configuration;
    using System.Windows;
    using CalviVel.Utility;

    /// <summary>Whether the program holds a paid licence: it holds none (the licence service refuses).</summary>
    public static class UpgradeAuthorization
    {
        public static bool HasAuthorized
        {
            get { return false; }
        }
    }

    /// <summary>The upgrade state a meeting starts from: the trial, as no licence is held.</summary>
    public class AppUpgradeController
    {
        public bool IsTrial { get; private set; }

        public void ApplyUpgradeStatus()
        {
            this.IsTrial = !UpgradeAuthorization.HasAuthorized;
            LogFactory.Log.Info("upgrade status: " + (this.IsTrial ? "trial" : "licensed"));
        }
    }

    /// <summary>The local web service the SDK enters meetings through.</summary>
    public static class ClientService
    {
        public static int WebServicePort
        {
            get { return int.Parse(ConfigurationManager.AppSettings["WebServicePort"] ?? "18089"); }
        }
    }

    /// <summary>Error tips for the user.</summary>
    public class InitiativeProxy
    {
        public static InitiativeProxy Instance { get; } = new InitiativeProxy();

        public void ShowErrorTipsV2(string message)
        {
            var application = Application.Current;
            if (application == null)
            {
                LogFactory.Log.Error(message);
                return;
            }
            application.Dispatcher.BeginInvoke(new System.Action(() => MessageBox.Show(message, "提示")));
        }
    }
}
