using System.Collections.Generic;
using Newtonsoft.Json;

namespace Zingy.app
{
    /// <summary>
    /// A project tree node: its file is path\link; nodes are its children.
    /// </summary>
    public class mnFileStruct
    {
        public string id { get; set; }
        public mnFileType FileType { get; set; }
        public string path { get; set; }
        public string file { get; set; }
        public string link { get; set; }
        public Dictionary<string, mnFileStruct> nodes { get; set; } = new Dictionary<string, mnFileStruct>();

        // The editor control showing this node.
        [JsonIgnore]
        private object control;

        public void SetControl(object control)
        {
            this.control = control;
        }

        public object GetControl()
        {
            return control;
        }
    }
}
