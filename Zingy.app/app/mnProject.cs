using System.Collections.Generic;
using Zingy.helpers;

namespace Zingy.app
{
    /// <summary>
    /// The project file (.mnapp).
    /// </summary>
    public class mnProject
    {
        public string name { get; set; }
        public string path { get; set; }
        public Dictionary<string, mnFileStruct> ProjectMap { get; set; }

        /// <summary>
        /// The gateway components, read from tool/gate.xml in the working folder.
        /// </summary>
        public static ToolList gateList
        {
            get { return ToolList.Load("./tool/gate.xml"); }
        }
    }
}
