// The main form's model as the meeting "more" menu reads it (gaps/004-docs.md G9: MainFormViewModel),
// written from its call: the signed-in account's permissions.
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
