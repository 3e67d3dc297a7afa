/*
 * Passes through the user permissions held statically by CalviVelAppMessageService; nothing is
 * stored here.
 */
namespace CalviVel.ViewModels
{
    using System.Collections.Generic;

    public class MainFormViewModel
    {
        public List<string> UserPermission
        {
            get { return CalviVel.ServiceAgent.CalviVelAppMessageService.UserPermissions; }
        }
    }
}
