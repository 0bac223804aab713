namespace ZingySrv
{
    /// <summary>
    /// Holds the administrator password setting.
    /// </summary>
    public class Admin
    {
        public string password { get; set; }
    }

    /// <summary>
    /// Holds the connection settings for monitoring. The port is kept as a string.
    /// </summary>
    public class Monitoring
    {
        public string provider { get; set; }
        public string host { get; set; }
        public string port { get; set; }
        public string channel { get; set; }
        public string brokername { get; set; }
        public string user { get; set; }
        public string password { get; set; }
    }
}
