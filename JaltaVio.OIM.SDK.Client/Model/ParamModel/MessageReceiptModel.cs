/*
 * Request body listing message ids for receipt and read calls.
 */
using System;
using System.Collections.Generic;

namespace JaltaVio.OIM.SDK.Client.Model.ParamModel
{
    public class MessageReceiptModel
    {
        public List<Guid> messageId { get; set; }
    }
}
