// Stand-in of the GCC remote-config SDK: the version of the saved config; "error" is the SDK's mark of a config it could not get, as here.
public static class GCCconfigsHandler
{
    public static string version_congig_save = "error";
}
