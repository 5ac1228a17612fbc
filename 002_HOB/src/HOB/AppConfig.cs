/*
 * Holds the one shared FacebookConfig instance.
 */
namespace HOB
{
    public static class AppConfig
    {
        public static readonly HOB.Configs.FacebookConfig FacebookConfig = new HOB.Configs.FacebookConfig();
    }
}
