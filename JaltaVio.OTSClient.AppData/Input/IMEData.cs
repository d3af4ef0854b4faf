/*
 * Declares an empty class with no fields, properties or methods.
 */
namespace JaltaVio.OTSClient.AppData
{
    public class IMEData
    {
    }
}
