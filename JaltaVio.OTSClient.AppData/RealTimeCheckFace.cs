/*
 * Three static settings: two flags that start true, and a frameRate of 1000.
 */
namespace JaltaVio.OTSClient.AppData
{
    public class RealTimeCheckFace
    {
        public static bool firstCheck { get; set; } = true;
        public static bool runningCheck { get; set; } = true;
        public static int frameRate { get; set; } = 1000;
    }
}
