// Stand-in of the GCC remote-config SDK: the version of the config in use; "error" is the SDK's mark of a config it could not get, as here.
public static class InnerGCC
{
    public static string version_config = "error";
}
