/*
 * Holds compile-time constants for the scores service address and key.
 */
namespace DungeonShared
{
    public class SharedConstants
    {
        public const string AzureAppUrl = "https://scores-service.example/";
        public const string AzureAppKey = "YOUR_APP_KEY";
    }
}
