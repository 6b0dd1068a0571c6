namespace QuavoRix
{
    /// <summary>
    /// The login zone, where "UserLogin" is sent before a game zone is joined.
    /// </summary>
    public static class Login_Script
    {
        public static string zone = "Tp_Zn_Registration";
    }
}
