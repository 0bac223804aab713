/*
 * Maps tool XML files onto objects with XmlSerializer. The root holds groups, groups hold
 * elements, and elements hold property definitions; a property's ObjectInfo holds the same
 * definition type again for collection records. Every type binds to one namespace constant, so
 * elements in another namespace are not read into these lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Zingy.helpers
{
    /// <summary>
    /// A tool file (tool/tool.xml, tool/gate.xml) in the namespace PluginInstall writes.
    /// </summary>
    [XmlRoot(Namespace = ToolList.ns)]
    [XmlType(Namespace = ToolList.ns)]
    public class ToolList
    {
        public const string ns = "http://tempuri.org/objectsBrarorio.xsd";

        [XmlElement("ToolGroup")]
        public List<ToolGroup> ToolGroup { get; set; }

        /// <summary>
        /// Opens the file read-only and closes it after parsing. A missing file or malformed XML
        /// throws from File.OpenRead or Deserialize, and each call builds a fresh serializer and
        /// result.
        /// </summary>
        public static ToolList Load(string path)
        {
            using (var stream = File.OpenRead(path))
            {
                return (ToolList)new XmlSerializer(typeof(ToolList)).Deserialize(stream);
            }
        }
    }

    [XmlType(Namespace = ToolList.ns)]
    public class ToolGroup
    {
        [XmlAttribute]
        public string name { get; set; }
        [XmlAttribute]
        public string type { get; set; }
        [XmlElement("ToolElement")]
        public List<ToolElement> ToolElement { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = ToolList.ns)]
    public class ToolElement
    {
        [XmlAttribute]
        public string name { get; set; }
        [XmlAttribute]
        public string type { get; set; }
        [XmlAttribute]
        public string image { get; set; }
        /// <summary>
        /// The attribute text must equal an enumbehaviertype member name, case included, or
        /// deserialization throws.
        /// </summary>
        [XmlAttribute]
        public enumbehaviertype behaviortype { get; set; }
        [XmlAttribute]
        public bool canforeach { get; set; }
        [XmlElement("ToolElementProperty")]
        public List<ToolElementProperty> ToolElementProperty { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = ToolList.ns)]
    public class ToolElementProperty
    {
        [XmlAttribute]
        public string name { get; set; }
        [XmlAttribute]
        public propertytype type { get; set; }
        /// <summary>
        /// The @ escapes the keyword; the XML attribute itself is named readonly.
        /// </summary>
        [XmlAttribute]
        public bool @readonly { get; set; }
        [XmlAttribute]
        public string category { get; set; }
        [XmlAttribute]
        public string description { get; set; }
        [XmlAttribute]
        public string defaultvalue { get; set; }
        [XmlAttribute]
        public string key { get; set; }
        [XmlElement("EnumValue")]
        public List<string> EnumValue { get; set; }
        /// <summary>
        /// Initialized so ObjectInfo is non-null when the XML has no such element.
        /// </summary>
        public ToolElementPropertyObjectInfo ObjectInfo { get; set; } = new ToolElementPropertyObjectInfo();
    }

    /// <summary>
    /// The record layout of a collection property.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = ToolList.ns)]
    public class ToolElementPropertyObjectInfo
    {
        [XmlElement("ToolElementProperty")]
        public List<ToolElementProperty> ToolElementProperty { get; set; }
    }
}
