/*
 * Plain settings classes with public get/set properties for the build settings: project name,
 * description and version; resource and flow maps of project tree nodes; issuer, audience, subject
 * and key strings; an identity provider; log consumers; and monitoring options. No property has an
 * initializer, so a dictionary or nested object absent from the source stays null.
 */
using System.Collections.Generic;

namespace Zingy.app
{
    /// <summary>
    /// The build settings (build/build.cfg).
    /// </summary>
    public class mnAppBuildInfo
    {
        public string ProjectName { get; set; }
        public string Description { get; set; }
        public mnVersion version { get; set; }
        public Dictionary<string, mnFileStruct> Resources { get; set; }
        public Dictionary<string, mnFileStruct> Flows { get; set; }
        public string Issuer { get; set; }
        public string Audience { get; set; }
        public string Subject { get; set; }
        public string SecureKey { get; set; }
        public int lifeTime { get; set; }
        public mnIdentityProvider identityprovider { get; set; }
        public string MinimumLevel { get; set; }
        /// <summary>
        /// Log consumers, each with a path and its rolling and retention settings.
        /// </summary>
        public Dictionary<string, mnLogConsumer> UsingConsumers { get; set; }
        public mnMonitoring Monitoring { get; set; }
    }

    public class mnVersion
    {
        public string Version { get; set; }
    }

    public class mnIdentityProvider
    {
        public bool enable { get; set; }
        public string provider { get; set; }
        public string connectionString { get; set; }
    }

    public class mnLogConsumer
    {
        public string path { get; set; }
        public mnLogSetting logSetting { get; set; }
    }

    public class mnLogSetting
    {
        public string rollingInterval { get; set; }
        public bool reCycled { get; set; }
        public int retainedFileCountLimit { get; set; }
    }

    public class mnMonitoring
    {
        public bool On { get; set; }
        public string FormatMetrics { get; set; }
        public string Reports { get; set; }
        public int Flushinterval { get; set; }
        public int Timeout { get; set; }
        /// <summary>
        /// Free-form monitoring settings whose values keep whatever type the source supplied.
        /// </summary>
        public Dictionary<string, object> Settings { get; set; }
    }
}
