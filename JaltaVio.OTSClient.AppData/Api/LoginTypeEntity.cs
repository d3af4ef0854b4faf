/*
 * Holds a single static LoginType instance, created when the type initializes.
 */
using JaltaVio.OTSClient.Model.App.AppModel;

namespace JaltaVio.OTSClient.AppData
{
    public class LoginTypeEntity
    {
        public static LoginType loginType { get; set; } = new LoginType ();
    }
}
