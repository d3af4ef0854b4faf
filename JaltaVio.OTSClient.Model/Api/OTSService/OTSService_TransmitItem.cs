/*
 * Carries an app identifier, which stays Guid.Empty until set.
 */
using System;

namespace JaltaVio.OTSClient.Model.Api.OTSService
{
    public class TransmitItem
    {
        public Guid appId { set; get; } = Guid.Empty;
    }
}
