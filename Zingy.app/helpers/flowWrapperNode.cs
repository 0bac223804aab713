using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Zingy.helpers
{
    /// <summary>
    /// A diagram node; it keeps its tool element so a loaded node still has its property definitions.
    /// </summary>
    [Serializable]
    public class flowWrapperNode
    {
        public string id { get; set; }
        public string name { get; set; }
        public string typeName { get; set; }
        public enumbehaviertype behaviorType { get; set; }
        public string baseClass { get; set; }
        public string Image { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public bool ForEach { get; set; }
        public Dictionary<string, mnField> Properties { get; set; } = new Dictionary<string, mnField>();
        public ToolElement toolelement { get; set; }

        public static flowWrapperNode newNode(string id, string name, ToolElement te)
        {
            return new flowWrapperNode
            {
                id = id,
                name = name,
                typeName = te.type,
                behaviorType = te.behaviortype,
                baseClass = te.name,
                Image = te.image,
                toolelement = te
            };
        }

        /// <summary>
        /// An independent deep copy, made by a JSON round trip.
        /// </summary>
        public flowWrapperNode Clone()
        {
            return JsonConvert.DeserializeObject<flowWrapperNode>(JsonConvert.SerializeObject(this));
        }
    }
}
