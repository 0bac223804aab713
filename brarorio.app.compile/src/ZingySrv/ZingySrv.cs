/*
 * Plain property classes describing a nested settings tree: a top-level holder with two raw JSON
 * sections, and an application block whose settings, gate list and service list each get their own
 * class. No class holds logic; every member is an auto-property, so its value is whatever the code
 * that fills it supplies.
 */
using System.Collections.Generic;

namespace ZingySrv
{
    public class Admin
    {
        public string password { get; set; }
    }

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

    public class GlobalSetting
    {
        /// <summary>
        /// These two sections are kept as untyped Newtonsoft JObject values, so no class here fixes
        /// their shape.
        /// </summary>
        public Newtonsoft.Json.Linq.JObject Serilog { get; set; }
        public Newtonsoft.Json.Linq.JObject MetricsOptions { get; set; }
        public AppSetting AppSetting { get; set; }
    }

    public class AppSetting
    {
        public string SolutionName { get; set; }
        public string Version { get; set; }
        public string Description { get; set; }
        public Settings Settings { get; set; }
        public Gates Gates { get; set; }
        public Services Services { get; set; }
    }

    public class Settings
    {
        public Server server { get; set; }
        public string issuer { get; set; }
        public string audience { get; set; }
        public string subject { get; set; }
        public string secureKey { get; set; }
        public int lifeTime { get; set; }
    }

    public class Server
    {
        public Identityprovider identityprovider { get; set; }
        public Admin admin { get; set; }
        public string bindata { get; set; }
        public string path { get; set; }
        public string identityPath { get; set; }
        public string poolsize { get; set; }
    }

    public class Identityprovider
    {
        /// <summary>
        /// The @ prefix lets the C# keyword default serve as a property name; the member itself is
        /// named default, without the sign.
        /// </summary>
        public bool @default { get; set; }
        public string provider { get; set; }
        public string connectionString { get; set; }
    }

    public class Gates
    {
        public List<Gate> Gate { get; set; }
    }

    public class Gate
    {
        public string id { get; set; }
        public string description { get; set; }
        public string name { get; set; }
        /// <summary>
        /// This flag is held as text, while Service.enabled is a bool, so the two flags are not
        /// read the same way.
        /// </summary>
        public string enabled { get; set; }
        public string urlbin { get; set; }
    }

    public class Services
    {
        public List<Service> Service { get; set; }
    }

    public class Service
    {
        public string id { get; set; }
        public string description { get; set; }
        public string name { get; set; }
        public string type { get; set; }
        public string cron { get; set; }
        public string every { get; set; }
        /// <summary>
        /// This pool size is an int, unlike Server.poolsize, which is a string.
        /// </summary>
        public int poolsize { get; set; }
        public bool enabled { get; set; }
    }
}
